/*
 * A minimal Facebook login screen that logs each step to DebugManager. Start turns on the debug
 * output and initialises the SDK. The Login button is always drawn and asks for publish_actions.
 * LoginCallback then reports an error, a cancelled login or the signed-in user id.
 */
using UnityEngine;

public class FBSignIn : MonoBehaviour 
{
	private bool isInit;
	
	// Use this for initialization
	void Start () 
	{
		DebugManager.enable();
		CallFBInit();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnGUI()
	{
		GUIHandler.SetGUIScale(480f, 300f);
		
		if(GUILayout.Button("Login"))
	        CallFBLogin();
		
        GUIHandler.ResetGUIScale();
	}

    void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity, "YOUR_FACEBOOK_APP_ID");
    }

    void OnInitComplete()
    {
        DebugManager.AddString("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        isInit = true;
    }



    void OnHideUnity(bool isGameShown)
    {
        DebugManager.AddString("Is game showing? " + isGameShown);
    }

    void CallFBLogin()
    {
        FB.Login("publish_actions", LoginCallback);
    }

    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            DebugManager.AddString("Error Response:\n" + result.Error);
		}
        else if (!FB.IsLoggedIn)
		{
            DebugManager.AddString("Login cancelled by Player");
        }
        else
        {
            DebugManager.AddString("Login was successful!");
            DebugManager.AddString("UserID: " + FB.UserId);
		}
	}
}
