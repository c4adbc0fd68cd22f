/*
 * Handles game-over buttons by collider name, and calls the main-menu or restart action on
 * GameManager after a 0.1 second delay.
 */
using UnityEngine;

public class GameOverButtonScript : TouchTextScript {
	public HiScoreMenu hiScoreMenu;
	
	public override void OnButtonUp(Collider collider) {
		base.OnButtonUp(collider);
		if(collider.name == "Main Menu") {
			Invoke("GotoMainMenu", 0.1f);
		}
		if(collider.name == "Restart") {
			Invoke("Restart", 0.1f);
		}
	}
	
	void Restart() {
		GameManager.instance.Restart();
	}
	
	void GotoMainMenu() {
		GameManager.GotoMainMenu();
	}
}
