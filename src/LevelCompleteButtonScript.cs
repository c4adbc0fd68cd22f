/*
 * Any button release marks the level completed and starts the camera zoom-in that leads to
 * HandleLevel.
 */
using UnityEngine;

public class LevelCompleteButtonScript : TouchTextScript {
	public override void OnButtonUp(Collider collider) {
		base.OnButtonUp(collider);
		GameManager.instance.levelWasCompleted = true;
		GameManager.instance.mainCam.GetComponent<CameraScript>().zoomingIn = true;
	}
}
