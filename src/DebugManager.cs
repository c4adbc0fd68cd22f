using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On-screen debug log. enable() shows it once; AddString keeps a line and writes it to the log.
/// </summary>
public class DebugManager : MonoBehaviour {
	static DebugManager instance;
	static List<string> lines = new List<string>();
	
	public static void enable() {
		if(instance == null)
			instance = new GameObject("DebugManager").AddComponent<DebugManager>();
	}
	
	public static void AddString(string text) {
		lines.Add(text);
		Debug.Log(text);
	}
	
	void OnGUI() {
		GUILayout.BeginVertical();
		foreach(string line in lines)
			GUILayout.Label(line);
		GUILayout.EndVertical();
	}
}
