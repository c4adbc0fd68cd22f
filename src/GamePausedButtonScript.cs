/*
 * Maps pause-screen buttons, whose collider names are compared case-insensitively, to resuming
 * play or returning to the main menu.
 */
using UnityEngine;

public class GamePausedButtonScript : TouchTextScript {
	public override void OnButtonUp(Collider collider) {
		base.OnButtonUp(collider);
		switch (collider.name.ToLower())
		{
		case "continue":
			GameManager.instance.UnPauseGame();
			break;
		case "main menu":
			GameManager.GotoMainMenu();
			break;
		}
	}
}
