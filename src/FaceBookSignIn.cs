/*
 * Runs sign-in at startup and draws the Facebook login button or the welcome panel on the main
 * menu. When no user id exists yet, Start signs in as the App42 guest, waits for achievements and
 * initialises the Facebook SDK. If a session already exists, it goes through OnLoggedIn as a new
 * login would; otherwise it moves to MainMenu. OnLoggedIn replaces the id with the Facebook user
 * id and starts the picture, profile and achievement loads, whose results land in GameManager
 * fields that OnGUI draws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FaceBookSignIn : MonoBehaviour 
{
	public GUISkin skin;
	
	private bool isInit;
	private enum signInStates {FBInit, Complete,};
	private signInStates state;
	
	IEnumerator Start()
	{
        // A set userID means sign-in already ran earlier, so only the menu is shown.
        if (GameManager.userID == null)
        {
            //pretend to log on
            DebugManager.AddString("App42 Auth");
            App42Helper.instance.AuthenticateGuest();
            // UserCallBack sets GameManager.userID when App42 authentication or guest creation
            // succeeds; this loop checks once per frame.
            while (GameManager.userID == null)
            {
                yield return 0;
            }

            DebugManager.AddString("UserID " + GameManager.userID);

            //load achievements
            DebugManager.AddString("Get achievements");
            AchievementManager.GetAchievements();
            while (AchievementManager.allAchievements == null)
            {
                yield return 0;
            }
            DebugManager.AddString("Got " + AchievementManager.allAchievements.Count + " achievements");
            AchievementManager.GetUserAchievements();

            DebugManager.AddString("FB Init");
            state = signInStates.FBInit;

            FB.Init(delegate()
            {
                DebugManager.AddString("FB Init Complete");
                isInit = true;
                state = signInStates.Complete;
            }
            , delegate(bool isUnityShown) { });

            // The init callback sets state to Complete, which ends this wait.
            while (state == signInStates.FBInit)
            {
                yield return 0;
            }

            if (FB.IsLoggedIn)
            {
                DebugManager.AddString("FB is logged in.");
                // An existing session goes through the same path as a fresh login, using an empty
                // result with no error.
                OnLoggedIn(new FBResult(string.Empty, null));
            }
            else
            {
                DebugManager.AddString("Not signed in.");
                GameStateManager.state = GameStateManager.GameStates.MainMenu;
            }
        }
        else
        {
            isInit = true;
            GameStateManager.state = GameStateManager.GameStates.MainMenu;
        }
		
		DebugManager.AddString("FB Logged In: " + FB.IsLoggedIn);
		
	}
	

	void OnGUI()
	{
	   	if(GameStateManager.state != GameStateManager.GameStates.MainMenu)
		   	return;	
		
		GUI.skin = skin;
		
		GUIHandler.SetGUIScale(480f, 300f);
		if (isInit) 
		{			
			if (!FB.IsLoggedIn) 
			{
				GUILayout.BeginArea(new Rect(GUIHandler.originalWidth/2f - 64f, 230f, 128f, 32f));
				if (GUILayout.Button("Login", skin.GetStyle("fb_login"))) 
				{
					DebugManager.AddString("Login");
					FB.Login("email", OnLoggedIn);
				}
				GUILayout.EndArea();
			}
			else if (FB.IsLoggedIn)
			{
				// The logged-in panel uses a larger virtual screen size than the login button
				// does.
				GUIHandler.SetGUIScale(720f, 450f);
				
				GUILayout.BeginArea(new Rect(GUIHandler.centredX(200), 320f, 200f, 62f));
				GUILayout.Label("Welcome \n" + GameManager.userFirstName, skin.GetStyle("fb_userpanel"));
				if(GameManager.userTexture)
				{
					GUI.DrawTexture(new Rect(6f, 7f, 48f, 48f), GameManager.userTexture);
				}
				GUILayout.EndArea();
			}
		}
	   	GUIHandler.ResetGUIScale();
	}
	
	void OnLoggedIn(FBResult result) 
	{	
		if (result.Error != null)
		{
			GameStateManager.state = GameStateManager.GameStates.MainMenu;
			DebugManager.AddString(result.Error);
		}
		else if(!FB.IsLoggedIn)
		{
			GameStateManager.state = GameStateManager.GameStates.MainMenu;
			DebugManager.AddString("FB not signed in.");
		}
		else
		{
			// From here on, the Facebook user id replaces the guest id held in userID.
			GameManager.userID = FB.UserId;
 			DebugManager.AddString("FB Signed In, UserId: " + GameManager.userID);
 			
 			StartCoroutine(GetPic());

 			FB.API("/me?fields=id,first_name,name,email,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback );
 			
 			AchievementManager.GetUserAchievements();
			GameStateManager.state = GameStateManager.GameStates.MainMenu;
		}
	}
	
	IEnumerator GetPic()
	{
 			// Requests the profile picture with the current access token and stores the loaded
 			// texture for the welcome panel.
 			string url = "https://graph.facebook.com/" + FB.UserId + "/picture";
	 		url = url + "?access_token=" + FB.AccessToken;
	 		WWW www = new WWW(url);
            yield return www;

			GameManager.userTexture = www.texture;			
            DebugManager.AddString("Picture Loaded");
		
		yield return StartCoroutine(App42Helper.instance.LoadPermissions());

        state = signInStates.Complete;
	}
	
	
	void APICallback( FBResult result)
	{
		if(result.Error != null)
		{
			// On error, the same request is sent again with this method as its callback, so it
			// repeats until one succeeds.
			FB.API("/me?fields=id,first_name,name,email,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback );
			return;
		}

		Dictionary<string, string> profile = Util.DeserializeJSONProfile(result.Text);
		GameManager.profile = profile;
		GameManager.userFirstName = profile["first_name"];
		GameManager.friends = Util.DeserializeJSONFriends(result.Text);
		// Links the App42 account to the Facebook user id and token only after the profile has
		// been parsed.
		App42Helper.LinkFaceBookAccount(FB.UserId, FB.AccessToken);
	}
	
}
