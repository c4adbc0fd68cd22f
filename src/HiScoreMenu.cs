/*
 * Runs the new-hi-score screen once the camera has finished zooming out: it shows a blinking score
 * label, launches fireworks every two seconds and, after about three seconds, offers restart and
 * main-menu buttons. Each button shows an AdBuddiz ad when one is ready and otherwise closes at
 * once; the ad's hide or failure event then leads to Close. Close waits for a Facebook score post
 * when logged in, then either returns to the main menu or restarts the game, and removes this
 * component.
 */
using UnityEngine;
using System.Collections;

public class HiScoreMenu : MonoBehaviour {

	Camera mainCam;
	bool   gotoMainMenu;
	bool   showMenuButtons;
	GameObject scoreText;

	void OnEnable() {
		AdBuddizManager.didFailToShowAd += DidFailToShowAd;
		AdBuddizManager.didHideAd += DidHideAd;
	}

	void OnDisable() {
		AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
		AdBuddizManager.didHideAd -= DidHideAd;
	}

	void DidHideAd() {
		StartCoroutine(Close());
	}

	void DidFailToShowAd(string adBuddizError) {
		StartCoroutine(Close());
	}

	IEnumerator Start () {
		
		// Polls once per frame until zoomingOut is false.
		while(true) {
			yield return 0;
			if(!GameManager.mainCameraScript.zoomingOut)
				break;
		}
		
		mainCam = GameManager.instance.mainCam;
		scoreText = TextHandler.CreateTextSprite("NEW HI-SCORE " + GameManager.instance.GetHiScore().ToString(), mainCam.ViewportToWorldPoint(new Vector3(0.5f, 0.89f, 20)), new Vector3(0.75f, 1, 1), null, TextAlignment.Center);
		
		GameStateManager.state = GameStateManager.GameStates.HiScoreMenu;
		InvokeRepeating("FireWork", .1f, 2);

		// Ten toggles 0.5 s apart: the buttons appear on the sixth, at about 3 s, and the even
		// count leaves the label visible at the end.
		for(int i = 0; i < 10; i++) {
			yield return new  WaitForSeconds(0.5f);
			scoreText.SetActive( !scoreText.activeSelf );
			if( i == 5 ) showMenuButtons = true;
		}
	}

	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		GUI.depth = 10;
		GUI.Label( new Rect( GUIHandler.centredX(207), 20, 207, 296), string.Empty, GUIHandler.pobbleSkin.GetStyle("trophy") );
		if(showMenuButtons && GameStateManager.state == GameStateManager.GameStates.HiScoreMenu) {
			if( GUI.Button( new Rect( GUIHandler.centredX(164), 150, 164, 28), string.Empty, GUIHandler.pobbleSkin.GetStyle("restart") )) {
				if (AdBuddizBinding.IsReadyToShowAd()) {
					AdBuddizBinding.ShowAd();
				} else {
					StartCoroutine(Close());	
				}
			}
			
			if( GUI.Button( new Rect( GUIHandler.centredX(208), 200, 208, 28), string.Empty, GUIHandler.pobbleSkin.GetStyle("main_menu") )) {
				gotoMainMenu = true;
				if (AdBuddizBinding.IsReadyToShowAd()) {
					AdBuddizBinding.ShowAd();
				} else {
					StartCoroutine(Close());	
				}
			}
		}

		GUIHandler.ResetGUIScale();
	}

	IEnumerator Close() {
		if (FB.IsLoggedIn) {
			gameObject.AddComponent (typeof(FBPostScore));
			// Waits a frame at a time until the FBPostScore component is gone.
			while(gameObject.GetComponent<FBPostScore>() != null) {
				yield return 0;
			}
		}

		if( gotoMainMenu ) {
			GameManager.GotoMainMenu();
			Destroy (this);
		}
		else {
			StartCoroutine(Restart());	
		}
	}
	
	IEnumerator Restart() {
		yield return new WaitForSeconds(0.1f);
		GameManager.instance.Restart();
		Destroy (this);
	}
	
	void FireWork() {
		
		Vector3 newPos = GameManager.instance.mainCam.ViewportToWorldPoint(new Vector3(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f), 10));
		
		// Random.Range with ints excludes the upper bound, so only the first two prefabs are ever
		// picked.
		Transform fireWork = Instantiate(GameManager.instance.globalVars.fireWorkPrefabs[Random.Range(0,2)], newPos, Quaternion.identity) as Transform;
		fireWork.GetComponent<AudioSource>().volume = GameManager.instance.sfxVolume;		
	}
}
