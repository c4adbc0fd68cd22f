/*
 * Runs the section select screen. It reads the saved progress level, raises it from earned
 * achievements, and shows only unlocked sections as buttons. Choosing a section stores that
 * section's first level name. A coroutine then fetches the user's best score on each leaderboard
 * up to that section, one after another. It keeps the earlier sections' scores on GameManager and
 * saves the chosen section's score before loading the initialisation scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SectionSelector : MonoBehaviour {
	public GUISkin skin;
	public Texture beginnerThumb;
	public Texture intermmediateThumb;
	public Texture advancedThumb;
	public Texture thumbLocked;
	/// <summary>
	/// 0 unlocks beginner only, 1 adds intermediate, and 2 adds advanced.
	/// </summary>
	public static int progressLevel;
    private bool retrievingAchievements;

	void Start () {
		progressLevel = PlayerPrefs.GetInt("progressLevel", 0);

        // if the player earned achievements for these level's, they are eligable for the next level, regardless of whether they hit the next tier...
	    if (progressLevel < 1 && AchievementManager.GetEarnedAchievement("Level Eight Completed") != null)
	        progressLevel = 1;

        // This check does not look at the current value, but 2 is the top tier, so it never lowers
        // it.
        if (AchievementManager.GetEarnedAchievement("Level Eighteen Completed") != null)
            progressLevel = 2;

		GameStateManager.state = GameStateManager.GameStates.SelectionScreen;
		// Cleared so that a beginner run leaves both at 0 and an intermediate run leaves only the
		// intermediate one at 0.
		GameManager.BeginnerScoreToAdd = 0;
		GameManager.IntermediateScoreToAdd = 0;
	}
	
	void Update () {
	    if (Input.GetKey(KeyCode.Escape))
	        GameManager.GotoMainMenu();
	}
	
	void OnGUI() {
		GUI.skin = skin;
		GUIHandler.SetGUIScale(480, 300);
		
		// A 220-high box behind the inset 380 by 200 area forms the frame.
		GUILayout.BeginArea(new Rect(40, 40, 400, 220));
		GUILayout.Box(string.Empty, GUILayout.Height(220));
		GUILayout.EndArea();
		GUILayout.BeginArea(new Rect(50, 50, 380, 200));
		GUILayout.BeginHorizontal();
		GUILayout.Label("Beginner");
		GUILayout.Label("Intermediate");
		GUILayout.Label("Advanced");
		GUILayout.EndHorizontal();
		DisplayLevelSelectButtons();
		GUILayout.EndArea();
		
		GUIHandler.ResetGUIScale();
	}
	
	void DisplayLevelSelectButtons() {
		GUILayout.BeginHorizontal();
		// Beginner is always open; a locked tier draws a plain box in the same 110-wide slot, so
		// the row keeps its layout.
		if(GUILayout.Button(beginnerThumb, GUILayout.Width(110)))
		{
			PlayerPrefs.SetString("StartLevel", "Level 01");
			StartCoroutine(StartBeginner());
		}
		if(progressLevel > 0)
		{
			if(GUILayout.Button(intermmediateThumb, GUILayout.Width(110)))
			{
				PlayerPrefs.SetString("StartLevel", "Level 11");
				StartCoroutine(StartIntermediate());
			}
		} else {
			GUILayout.Box(thumbLocked, GUILayout.Width(110));
		}
		if(progressLevel > 1)
		{
			if(GUILayout.Button(advancedThumb, GUILayout.Width(110)))
			{
				PlayerPrefs.SetString("StartLevel", "Level 21");
				StartCoroutine(StartAdvanced());
			}
		} else {
			GUILayout.Box(thumbLocked, GUILayout.Width(110));
		}
		GUILayout.EndHorizontal();
	}
	
	void StartGame() {
		// Save writes StartLevel and HighScoreAtStart to storage before the scene changes.
		PlayerPrefs.Save();
		Application.LoadLevel("InitialisationScene");
	}
	
	private IEnumerator StartBeginner() {
		GetScoreCallBack callBack = new GetScoreCallBack ();
		// The leaderboard user key is the user ID and the name joined by a hyphen.
		App42Helper.scoreBoardService.GetHighestScoreByUser("Beginner Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		// Waits one frame at a time until OnSuccess or OnException sets the flag; a failed request
		// reads as a score of 0.
		while(!callBack.responseReceived)
			yield return 0;
		print("Got beginner score: " + callBack.score);
		PlayerPrefs.SetString("HighScoreAtStart", callBack.score.ToString());
		StartGame();
	}
	
	private IEnumerator StartIntermediate() {
		GetScoreCallBack callBack = new GetScoreCallBack ();
		App42Helper.scoreBoardService.GetHighestScoreByUser("Beginner Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		while(!callBack.responseReceived)
			yield return 0;
		print("Got beginner score: " + callBack.score);
		// Kept on GameManager; only the last section's score goes to HighScoreAtStart.
		GameManager.BeginnerScoreToAdd = callBack.score;
		
		callBack = new GetScoreCallBack ();
		App42Helper.scoreBoardService.GetHighestScoreByUser("Intermediate Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		while(!callBack.responseReceived)
			yield return 0;
		print("Got intermediate score: " + callBack.score);
		PlayerPrefs.SetString("HighScoreAtStart", callBack.score.ToString());
		StartGame();
	}
	
	private IEnumerator StartAdvanced() {
		GetScoreCallBack callBack = new GetScoreCallBack ();
		App42Helper.scoreBoardService.GetHighestScoreByUser("Beginner Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		while(!callBack.responseReceived)
			yield return 0;
		print("Got beginner score: " + callBack.score);
		GameManager.BeginnerScoreToAdd = callBack.score;
		
		callBack = new GetScoreCallBack ();
		App42Helper.scoreBoardService.GetHighestScoreByUser("Intermediate Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		while(!callBack.responseReceived)
			yield return 0;
		print("Got intermediate score: " + callBack.score);
		GameManager.IntermediateScoreToAdd = callBack.score;
		
		callBack = new GetScoreCallBack ();
		App42Helper.scoreBoardService.GetHighestScoreByUser("Advanced Leaderboard", GameManager.userID + "-" + GameManager.userName, callBack);
		while(!callBack.responseReceived)
			yield return 0;
		print("Got advanced score: " + callBack.score);
		PlayerPrefs.SetString("HighScoreAtStart", callBack.score.ToString());
		StartGame();
	}
	
	/// <summary>
	/// Holds one request's result; both callback paths set score first and responseReceived last.
	/// </summary>
	private class GetScoreCallBack : com.shephertz.app42.paas.sdk.csharp.App42CallBack {
		public bool responseReceived = false;
		public bool foundScore = false;
		public double score = 0;
		
		public void OnSuccess(object response) {		
			com.shephertz.app42.paas.sdk.csharp.game.Game game = (com.shephertz.app42.paas.sdk.csharp.game.Game)response;
			// Takes the first entry of the returned score list as the user's best.
			DebugManager.AddString("Got score: " + game.GetScoreList()[0].value);
			score = game.GetScoreList()[0].value;
			foundScore = true;
			responseReceived = true;
		}
		
		public void OnException(System.Exception ex) {
			// Any exception gives a score of 0 with foundScore false.
			score = 0;
			foundScore = false;
			responseReceived = true;	
		}
	}
}
