/*
 * Text button on the section-complete screen. Releasing it hides mainMenu, goes to the main menu
 * and requests an interstitial ad. A received ad is displayed; a dismissed or failed ad disables
 * the text camera and loads the main menu again.
 */
using UnityEngine;

public class SectionCompleteMenuButtons : TouchTextScript
{
	public Transform mainMenu;

	void OnEnable()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
	}

	void OnDisable()
	{
		AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
	}
	/// <summary>
	/// base.OnButtonUp puts back the scale and colour of the pressed text.
	/// </summary>
	public override void OnButtonUp (Collider collider)
	{
		mainMenu.gameObject.SetActive(false);
		base.OnButtonUp (collider);
		Debug.Log ("OnButtonUp");
		GameManager.GotoMainMenu();
		AdMobAndroid.requestInterstital ("ca-app-pub-0000000000000000/0000000000");
	}
	
	void interstitialDismissingScreenEvent()
	{
		Debug.Log ("interstitialDismissingScreenEvent");
		textCam.enabled = false;
		GameManager.GotoMainMenu();
	}

	void interstitialReceivedAdEvent()
	{
		Debug.Log( "interstitialReceivedAdEvent" );
		AdMobAndroid.displayInterstital();
	}

	void interstitialFailedToReceiveAdEvent( string error )
	{
		Debug.Log ("interstitialFailedToReceiveAdEvent");
		textCam.enabled = false;
		GameManager.GotoMainMenu();
	}
}
