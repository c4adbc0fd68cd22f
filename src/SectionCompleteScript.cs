/*
 * Shows the section-complete panel and pauses the game meanwhile. It names the finished and next
 * sections from the scene name: Level 10 gives beginner then intermediate, and any other scene
 * gives intermediate then advanced. The Main Menu button leaves through GameManager.
 */
using UnityEngine;

public class SectionCompleteScript : MonoBehaviour {
	/// <summary>
	/// Saved in Start so that Close can put it back.
	/// </summary>
	private GameStateManager.GameStates cachedState;
	private string sectionCompleted, nextSection;
	void Start() {
		cachedState = GameStateManager.state;
		GameStateManager.state = GameStateManager.GameStates.Paused;
		sectionCompleted = Application.loadedLevelName == "Level 10" ? "beginner" : "intermediate";
		nextSection = Application.loadedLevelName == "Level 10" ? "intermediate" : "advanced";
	}
	
	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		GUI.skin = GUIHandler.pobbleSkin;
		GUI.contentColor = Color.blue;
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(480), 0, 480, 280), GUI.skin.GetStyle("gui_panel"));
		GUI.Label(new Rect(GUIHandler.centredX(266) + 2, 13, 266, 19), string.Empty, GUIHandler.pobbleSkin.GetStyle("section_complete"));
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(360), 50, 360, 200));
		GUILayout.Label("Congratulations!\nYou have completed all the " + sectionCompleted + " levels.\n\nYou are now ready to face the challenge of " + nextSection + ".");
		if(GUILayout.Button("Main Menu"))
		{
			GameManager.GotoMainMenu();
		}
		GUILayout.EndArea();
		GUILayout.EndArea();
		
		GUIHandler.ResetGUIScale();
	}
	
	void Close() {
		GameStateManager.state = cachedState;
		Destroy(this);
	}
}
