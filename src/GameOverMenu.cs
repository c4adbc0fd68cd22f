/*
 * Game-over menu drawn with immediate-mode GUI, added by GameManager when the lives run out.
 * Either button shows an ad if one is ready; Close runs when that ad is hidden or fails to show,
 * or straight away when none is ready. gotoMainMenu decides whether Close goes to the main menu or
 * restarts the game after 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class GameOverMenu : MonoBehaviour
{
	/// <summary>
	/// Set by the main-menu button before any ad is shown, so the ad callbacks know which way to
	/// go.
	/// </summary>
	private bool gotoMainMenu;
	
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

	void DidHideAd()
	{
		Close();
	}
	
	void DidFailToShowAd( string adBuddizError )
	{
		Close();
	}
	
	void OnGUI()
	{
		GUIHandler.SetGUIScale( 480, 300 );
		GUI.Label( new Rect( GUIHandler.centredX( 416/2 ), 50, 416/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("game_over") );

		if( GUI.Button( new Rect(GUIHandler.centredX( 328/2 ), 120, 328/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("restart") ) )
		{
			if( AdBuddizBinding.IsReadyToShowAd() ) // see if an ad is ready
			{
				AdBuddizBinding.ShowAd(); // show the ad
			}
			else
				Close();
		}

		if( GUI.Button( new Rect( GUIHandler.centredX( 416/2 ), 160, 416/2, 56/2 ), string.Empty, GUIHandler.pobbleSkin.GetStyle("main_menu") ) )
		{
			gotoMainMenu = true;
			
			if( AdBuddizBinding.IsReadyToShowAd() ) // see if an ad is ready
			{
				AdBuddizBinding.ShowAd(); // show the ad
			}
			else
				Close();
		}
		GUIHandler.ResetGUIScale();
	}

	void Close()
	{
		if( gotoMainMenu )
		{
			GameManager.GotoMainMenu();
			Destroy( this );
		}
		else
			StartCoroutine( Restart() );
	}
	
	/// <summary>
	/// The 0.1 s wait comes before GameManager.Restart, and this component is then removed.
	/// </summary>
	IEnumerator Restart()
	{
		yield return new WaitForSeconds( 0.1f );
		GameManager.instance.Restart();
		Destroy( this );
	}
}
