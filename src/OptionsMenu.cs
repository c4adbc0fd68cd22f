/*
 * Draws the options panel on a 480 by 300 scaled GUI and switches the game state to Options. The
 * sliders start from PlayerPrefs, and the music slider changes the live volume at once. Okay saves
 * both volumes. Okay, Cancel and Escape all close through CloseMenu, which restores the previous
 * state, returns the music to the saved volume and removes the component.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour {
	public GUISkin skin;
	public MainMenuScript mainMenuScript;
	private float musicVol, sfxVol;
	private bool stdDeath = false;
	/// <summary>
	/// The state from before the menu opened, which CloseMenu puts back.
	/// </summary>
	private GameStateManager.GameStates cachedState;
	
	void Start() {
		cachedState = GameStateManager.state;
		GameStateManager.state = GameStateManager.GameStates.Options;
		GetValuesFromPrefs();
		skin = GUIHandler.pobbleSkin;
	}
	
	void Update() {
		// Escape closes without saving, like Cancel.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			CloseMenu();	
		}
	}
	
	void OnGUI() {
		GUI.skin = skin;
		
		GUIHandler.SetGUIScale(480, 300);
		
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(480), 0, 480, 280), skin.GetStyle("gui_panel"));
		
		GUI.Label(new Rect(210, 13, 200, 19), "OPTIONS");
		
		GUI.Label(new Rect(50, 50, 380, 20), "Music Volume");
		musicVol = GUI.HorizontalSlider(new Rect(50, 80, 350, 20), musicVol, 0f, 1f);
		GUI.Label(new Rect(405, 75, 80, 20), Mathf.RoundToInt(musicVol*100).ToString() + "%");
		// Live preview: the music plays at the slider value before that value is saved.
		if(MusicTrack.audioSource) MusicTrack.audioSource.volume = musicVol;
		
		
		
		GUI.Label(new Rect(50, 100, 380, 20), "SFX Volume");
		sfxVol = GUI.HorizontalSlider(new Rect(50, 130, 350, 20), sfxVol, 0f, 1f);
		GUI.Label(new Rect(405, 125, 80, 20), Mathf.RoundToInt(sfxVol*100).ToString() + "%");
		
		
		if(FB.IsLoggedIn)
		{
			if(GUI.Button(new Rect(50, 150, 70, 40), "LogOut"))
			{
				FB.Logout();
				App42Helper.instance.AuthenticateGuest();
			}
			GUI.Label(new Rect(130, 150, 300, 40), "Facebook Logged In: " + FB.IsLoggedIn);
			GUI.Label(new Rect(130, 170, 300, 40), "Token Expires: " + FB.AccessTokenExpiresAt);
		}
		
		
		// Cancel discards both slider values, and nothing is written to PlayerPrefs.
		if(GUI.Button(new Rect(50, 200, 120, 40), "Cancel"))
		{
			CloseMenu();
			GetValuesFromPrefs();
		}
		
		if(GUI.Button(new Rect(295, 200, 120, 40), "Okay"))
		{
			PlayerPrefs.SetFloat("MusicVolume", musicVol);
			PlayerPrefs.SetFloat("SFXVolume", sfxVol);
			PlayerPrefs.Save();
			CloseMenu();
		}
		
		GUILayout.EndArea();
		
		GUIHandler.ResetGUIScale();
	}
	
	void CloseMenu() {
		GameStateManager.state = cachedState;
		// The live music goes back to the saved volume, which Okay has just set.
		if(MusicTrack.audioSource) MusicTrack.audioSource.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		Destroy(this);
	}
	
	void GetValuesFromPrefs() {
		musicVol = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		sfxVol = PlayerPrefs.GetFloat("SFXVolume", 0.5f);
	}
	
	
}
