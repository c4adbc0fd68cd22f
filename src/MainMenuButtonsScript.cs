using UnityEngine;

public class MainMenuButtonsScript : TouchTextScript {
	public MainMenuScript mainMenuScript;
	public OptionsMenu optionsMenu;
	public Camera creditsMenu;
	public Camera instructionsMenu;
	
	void Start() {
	}
	
	public override void OnButtonUp(Collider collider) {
		base.OnButtonUp(collider);
		
		
		// Collider names must match exactly. Quit removes the AdMob banner before quitting.
		switch (collider.name)
		{
		case "Start":
			// The next scene in build order is the section select.
			Application.LoadLevel(Application.loadedLevel + 1);
			break;
		case "Options":
			gameObject.AddComponent<OptionsMenu>();
			break;
		case "Hi-Scores":
			break;
		case "Achievements":
			gameObject.AddComponent<AchievementDisplay>();
			break;
		case "Instructions":
			break;
		case "Credits":
			break;
		case "Quit":
			AdMobAndroid.destroyBanner();
			Application.Quit();
			break;
		}
	}
}
