/*
 * Prints its message after 0.1 seconds and shows it as a centred label until the component removes
 * itself about ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class DebugMessage : MonoBehaviour {
	public string message;
	
	IEnumerator Start() {
		yield return new WaitForSeconds(.1f);
		print(message);
		yield return new WaitForSeconds(10f);
		Destroy(this);
	}
	
	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		GUI.skin = GUIHandler.pobbleSkin;
		GUI.contentColor = Color.black;
		GUI.Label(new Rect(GUIHandler.centredX(480), 150, 480, 100), message);
		GUIHandler.ResetGUIScale();
	}
}
