/*
 * Drives the main camera's zoom and scroll: it zooms out to size 2.7 at start, zooms in to near
 * zero when asked and then calls GameManager.HandleLevel, and moves right at the shared scroll
 * speed while playing.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	public bool zoomingOut = true;
	public bool zoomingIn;
	private GlobalVars globalVars;
	public GUISkin skin;
	
	void Start () {
		globalVars = GameManager.instance.globalVars;
		zoomingOut = true;
	}

	void FixedUpdate () {
	    if (zoomingOut)
	    {
			if(!Camera.main) return;
			Camera.main.orthographicSize += (Time.deltaTime * 5);
			if (Camera.main.orthographicSize >= 2.7f)
			{
				Camera.main.orthographicSize = 2.7f;
				zoomingOut = false;
			}
	    }

		if (zoomingIn)
		{
			Camera.main.orthographicSize -= (Time.deltaTime * 5);
			// Clearing zoomingIn here makes HandleLevel run once for each zoom-in.
			if (Camera.main.orthographicSize <= .0001f)
			{
				Camera.main.orthographicSize = .0001f;
				zoomingIn = false;
				GameManager.instance.HandleLevel();
			}
		}

	    if (GameStateManager.state == GameStateManager.GameStates.Playing)
			transform.Translate(Vector2.right * globalVars.scrollSpeed * Time.deltaTime);
	}
}
