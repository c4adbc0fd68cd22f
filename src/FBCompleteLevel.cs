/*
 * Offers to post a level-complete story to Facebook. Start saves the game state and switches it to
 * Leaderboard. It then either posts at once, when publish_actions is already granted, or shows a
 * yes/no banner. Yes runs FBShare, which asks for the permission if needed, reloads permissions
 * and posts. No, or the post's callback, calls Close, which restores the saved state and removes
 * this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBCompleteLevel : MonoBehaviour 
{
	private bool showMenu;	
	private GUIStyle style;
	private GameStateManager.GameStates cachedState;
    private float bannerWidth = 200f;

	// Use this for initialization
	void Start () 
	{
		cachedState = GameStateManager.state;
		GameStateManager.state = GameStateManager.GameStates.Leaderboard;
		
		style = new GUIStyle(GUIHandler.pobbleSkin.GetStyle("achievement_banner"));
		style.fixedWidth = 0;
		style.fixedHeight = 0;
		style.padding = new RectOffset(20, 25, 20, 20);
	
		if(App42Helper.HasPermission("publish_actions"))
		{
			FBStory();
		}			
		else
		{
			showMenu = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	void OnGUI()
	{
		if(!showMenu)
			return;
			
		GUIHandler.SetGUIScale(480f, 300f);
		
		GUI.depth = -10;
		
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(bannerWidth), 50f, bannerWidth, 100f), style);
		GUILayout.Label(string.Empty, GUIHandler.pobbleSkin.GetStyle("share_progress"), GUILayout.Width(160f), GUILayout.Height(30f));
		GUILayout.Space(18f);			
		
		GUILayout.BeginHorizontal();
		
		bool button;
		button = GUILayout.Button(string.Empty, GUIHandler.pobbleSkin.GetStyle("no"));			
		if(button)
		{
			Close();
		}
		
		GUILayout.FlexibleSpace();
		
		
		button = GUILayout.Button(string.Empty, GUIHandler.pobbleSkin.GetStyle("yes"));		
		if(button)	
		{
			StartCoroutine(FBShare());			
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
        GUIHandler.ResetGUIScale();
	}		
	

	IEnumerator FBShare()
	{
		showMenu = false;
		
		bool canContinue = App42Helper.HasPermission("publish_actions");			
			
		if(!canContinue)
			FB.Login("publish_actions", delegate(FBResult result) {canContinue = true;});
		
		while(!canContinue)
		{
			yield return 0;
		}	
		
		yield return StartCoroutine(App42Helper.instance.LoadPermissions());
		FBStory();
	}	
	
	void FBStory()
	{
		DebugManager.AddString("FBStory");
		Dictionary<string, string> query = new Dictionary<string, string>();
		query["profile"] = FB.UserId;
		// Example: the scene "Level 3" gives the level value fbStoryPath + "PBlevel_3.html".
		string levelname = Application.loadedLevelName.Replace(" ","_").ToLower();
		query["level"] = GlobalVars.fbStoryPath + "PB"+levelname + ".html";
		DebugManager.AddString(query["level"]);
	
		FB.API(GlobalVars.fbStoryNameSpace, Facebook.HttpMethod.POST, delegate(FBResult result)
		{
			DebugManager.AddString("FBStory Callback");
			DebugManager.AddString(result.Error);
			DebugManager.AddString(result.Text);
			Close();
		}, 
		   query);
		   
	}	
	
	private void Close()
	{
		showMenu = false;
		GameStateManager.state = cachedState;
		// Destroys only this component, not its game object.
		Destroy(this);
	}	
}
