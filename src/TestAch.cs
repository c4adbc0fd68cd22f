/*
 * Test harness for achievements and Facebook: Start enables the debug overlay and initialises the
 * Facebook SDK, logging an install when already logged in. OnGUI offers buttons to show an
 * achievement banner, show a five-second popup, log in, post a feed entry and start the
 * story-posting component, and it shows the login state. Results are written to the console or the
 * debug overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestAch : MonoBehaviour {
	
	// Use this for initialization
	bool isInit;
	void Start () {
		
		DebugManager.enable();
		
		DebugManager.AddString ("Debug");

		FB.Init( delegate() {
			print("FB Init Complete.");
			if( FB.IsLoggedIn ) {
				print("FB Logged In");
				FB.PublishInstall( delegate( FBResult response) { Debug.Log(response.Text); });	
			} else {
				print("FB not signed in.");
			}
		} , delegate(bool isUnityShown ) {});
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FBFeed() {
		FB.Feed(string.Empty, string.Empty, "Pobble", "Come and play Pobble.", "I just topped the Pobble leaderboard.\nCan you beat me?", string.Empty,
		        string.Empty, string.Empty, string.Empty, string.Empty, null, appRequestCallback);	
	}
	
	void FBStory() {
		// The profile entry uses the current Facebook user ID, so this needs a logged-in user.
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("profile", FB.UserId);
		param.Add("level", "https://stories.example/level_two.html");
		FB.API("me/pobblequest:complete", Facebook.HttpMethod.POST, delegate(FBResult result) {
			DebugManager.AddString(result.Text);	
		}, param );		
		        
	}
	
	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		GUILayout.Space(180);
		if( GUILayout.Button ("Show Banner") ) {			
			// The banner is attached to the AchievementManager's object; the time suffix makes
			// each test name distinct.
			AchievementBanner banner = AchievementManager.instance.gameObject.AddComponent("AchievementBanner") as AchievementBanner;
			banner.achName = "Test achievement" + Time.time.ToString();
			banner.icon = AchievementManager.BlueGem;
			banner.ShowBanner();
		}
		if( GUILayout.Button("Show Popup") ) {
			// Centred horizontally at y 100 in the 480 by 300 GUI space and destroyed after five
			// seconds.
			PopUp.ShowCenteredX(gameObject, 100, 5, "error_saving_score");
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.Label("Signed In: " + FB.IsLoggedIn);
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		if( GUILayout.Button("Log In") ) {
			FB.Login("email", delegate(FBResult result) {
				print ("Callback result: " +result.Text);
			} );
		}
		
		if( GUILayout.Button("Post to Facebook") ) {
			// Without publish_actions, a second login asks for it and posts only if that login
			// returns no error.
			if( App42Helper.HasPermission("publish_actions") ) {
				FBFeed();
			} else {
				print ("No publish permissions, reauthorising...");
				FB.Login("publish_actions", delegate(FBResult result) {
					if(result.Error == null ) {
						FBFeed();
					} else {
						print ("Error: " + result.Error);
					}
				} );
			}
		}
		
		if( GUILayout.Button("Post Story") ) {
			DebugManager.enable();
			gameObject.AddComponent("FBCompleteLevel");
		}
		GUILayout.EndHorizontal();
		GUIHandler.ResetGUIScale();
	}
	
	void OnInitComplete() {
		print("FB Init Complete.");
		if( FB.IsLoggedIn ) {
			print("FB Logged In");
			FB.PublishInstall( delegate( FBResult response) { Debug.Log(response.Text); });	
		} else {
			print("FB not signed in.");
		}
	}
	
	/// <summary>
	/// Feed results go to the debug overlay rather than the console.
	/// </summary>
	void appRequestCallback(FBResult result) {
		DebugManager.AddString(result.Text);
	}
}
