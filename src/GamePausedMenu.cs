/*
 * Pause menu added by GameManager.PauseGame(true). Continue unpauses and Restart restarts, each
 * removing this component; Main Menu shows an ad if one is ready and goes to the main menu once it
 * is hidden or fails, or at once if none is ready.
 */
using UnityEngine;

public class GamePausedMenu : MonoBehaviour
{
	/// <summary>
	/// Ad callbacks are subscribed only while this component is enabled.
	/// </summary>
	void OnEnable()
	{
		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didHideAd += DidHideAd;
	}

	void OnDisable()
	{
		AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
		AdBuddizManager.didHideAd -= DidHideAd;
	}
	
	void OnGUI()
	{
		GUIHandler.SetGUIScale( 480, 300 );
		GUI.Label( new Rect( GUIHandler.centredX( 508/2 ), 50, 508/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("game_paused") );

		if( GUI.Button( new Rect( GUIHandler.centredX( 350/2 ), 120, 350/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("continue") ) )
		{
			GameManager.instance.UnPauseGame();
			Destroy( this );
		}

		if( GUI.Button( new Rect( GUIHandler.centredX( 328/2 ), 160, 328/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("restart") ) )
		{
			GameManager.instance.Restart();
			Destroy( this );
		}
		
		if( GUI.Button( new Rect( GUIHandler.centredX( 416/2 ), 200, 416/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("main_menu") ) )
		{
			if( AdBuddizBinding.IsReadyToShowAd() ) // see if an ad is ready
			{
				AdBuddizBinding.ShowAd(); // show the ad
			}
			else
			{
				GameManager.GotoMainMenu();
				Destroy( this );
			}
		}
		GUIHandler.ResetGUIScale();
	}
	
	void DidHideAd()
	{
		GameManager.GotoMainMenu();
		Destroy( this );
	}
	
	void DidFailToShowAd( string adBuddizError )
	{
		GameManager.GotoMainMenu();
		Destroy( this );
	}
}
