/*
 * Draws one GUI style as a label at a set position. It is added to a GameObject through Show or
 * ShowCenteredX and removed after timeOut seconds.
 */
using UnityEngine;
using System.Collections;

public class PopUp : MonoBehaviour {


	public float timeOut = 0;
	public Vector2 location;
	public GUIStyle style;

	IEnumerator Start () {
		yield return new WaitForSeconds(timeOut);
		// A timeOut of zero or less keeps the popup until it is removed elsewhere.
		if(timeOut > 0) Destroy (this);
	}
	
	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		GUI.depth = -1;
		GUI.Label(new Rect(location.x, location.y, style.fixedWidth, style.fixedHeight), string.Empty, style );
		GUIHandler.ResetGUIScale();
	}

	public static PopUp ShowCenteredX(GameObject gameObject, float yPos, float timeOut, string guiStyleName) {
		PopUp popUp = Show(gameObject, Vector2.zero, timeOut, guiStyleName);
		// Centring uses the style's fixedWidth, so the style needs a fixed width set.
		popUp.location = new Vector2( GUIHandler.centredX(popUp.style.fixedWidth), yPos );
		return popUp;
	}

	public static PopUp Show(GameObject gameObject, Vector2 location, float timeOut, string guiStyleName) {
		PopUp popUp = gameObject.AddComponent<PopUp>();
		popUp.style = GUIHandler.pobbleSkin.GetStyle(guiStyleName);
		popUp.timeOut = timeOut;
		popUp.location = location;

		return popUp;
	}
}
