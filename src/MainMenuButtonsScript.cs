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
		
		
		// Collider names must match exactly. Only Quit acts here, removing the AdMob banner before
		// quitting.
		switch (collider.name)
		{
		case "Start":
			break;
		case "Options":
			break;
		case "Hi-Scores":
			break;
		case "Achievements":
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
