/*
 * Posts the player's high score to Facebook, first asking for publish permission when it is
 * missing. Start saves the game state and switches to Leaderboard. It then posts at once if
 * publish_actions is granted, or shows a yes/no banner. Yes runs FBShare, which logs in for the
 * permission, waits for the callback, reloads permissions and starts PostScore. No closes straight
 * away, restoring the saved state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBPostScore : MonoBehaviour 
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
			StartCoroutine(PostScore());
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
		bool canContinue = App42Helper.HasPermission("publish_actions");			
			
		// The wait ends when the login callback runs, whether or not the permission was granted.
		if(!canContinue)
			FB.Login("publish_actions", delegate(FBResult result) {canContinue = true;});
		
		while(!canContinue)
		{
			yield return 0;
		}	
		
		yield return StartCoroutine(App42Helper.instance.LoadPermissions());
		StartCoroutine(PostScore());
	}	
	
	IEnumerator PostScore()
	{
		Dictionary<string, string> query = new Dictionary<string, string>();
		query["score"] = GameManager.instance.GetHiScore().ToString();
	
		FB.API("/me/scores", 
			Facebook.HttpMethod.POST, 
			delegate(FBResult r)
			{
				Util.Log("Result: " + r.Text);
			}, 
			query);
		
		// Close follows a fixed 0.25 s delay rather than the API reply, which is only logged.
		yield return new WaitForSeconds(0.25f);
		Close();
	}	
	
	private void Close()
	{	
		GameStateManager.state = cachedState;
		Destroy(this);
	}	
}
