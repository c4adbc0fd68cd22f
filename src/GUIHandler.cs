using UnityEngine;

/// <summary>
/// The game's GUI skin, and the scale that maps GUI laid out for a virtual screen onto the real one.
/// </summary>
public static class GUIHandler {
	public static GUISkin pobbleSkin = Resources.Load<GUISkin>("GUISkin");
	public static float originalWidth = 480f;
	public static float originalHeight = 300f;
	
	public static void SetGUIScale(float width, float height) {
		originalWidth = width;
		originalHeight = height;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / width, Screen.height / height, 1));
	}
	
	public static void ResetGUIScale() {
		GUI.matrix = Matrix4x4.identity;
	}
	
	// The left edge that centres width on the virtual screen.
	public static float centredX(float width) {
		return (originalWidth - width) / 2f;
	}
}
