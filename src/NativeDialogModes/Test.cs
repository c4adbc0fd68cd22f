/*
 * Debug screen for the App42 user service: Start builds the service from the key pair, and two
 * buttons create a fixed test user or authenticate it. Results arrive through the callback
 * objects; the authenticate callback keeps the returned User, and OnGUI shows its name and session
 * ID once it is set.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp;

public class Test : MonoBehaviour {
	
	ServiceAPI sp;
	UserService userService;
	
	string apiKey = "YOUR_APP42_API_KEY";
	string secretKey = "YOUR_APP42_SECRET_KEY";
	
	AuthenticateCallback authCallBack = new AuthenticateCallback();
	
	void Start () {
		sp = new ServiceAPI(apiKey, secretKey);
		userService = sp.BuildUserService();
	}
	
	void OnGUI() {
		GUIHandler.SetGUIScale(480, 300);
		
		if(GUI.Button(new Rect(20, 20, 100, 30), "New User") ) {
			Debug.Log("Create User...");
			userService.CreateUser("Test Player", "YOUR_PASSWORD", "player@mail.example", new UserCallback());
		}
		if(GUI.Button(new Rect(20, 60, 100, 30), "Authenticate") ) {
			Debug.Log ("Authenticate...");
			userService.Authenticate("Test Player", "YOUR_PASSWORD", authCallBack);			
		}

		// Stays hidden until an authentication has succeeded, since user is only assigned in
		// OnSuccess.
		if(authCallBack.user != null)
			GUI.Label(new Rect(20, 200, 400, 200), "User: " + authCallBack.user.userName + "\n" +
				"Session ID: " + authCallBack.user.sessionId);
		
		GUIHandler.ResetGUIScale();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	class UserCallback : App42CallBack {
		public void OnSuccess (object response) {
			// The response is cast straight to User, so any other response type throws
			// InvalidCastException.
			User user = (User)response;
			print(user.userName);
			print(user.email);
		}
		
		public void OnException (System.Exception ex) {
			print("Error " + ex.Message);
		}
	
	}
	
	class AuthenticateCallback : App42CallBack {

		public User user;

		public void OnSuccess(object response) {
			user = (User)response;
			print ("Authenticated: " + user.userName + "  SessionID: " + user.sessionId);
		}
		
		public void OnException (System.Exception ex) {
		}

	}
}

namespace NativeDialogModes {
	public enum eModes {
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
