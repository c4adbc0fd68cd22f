/*
 * Shows a scrollable panel of the player's unlocked achievements, followed by locked placeholder
 * rows. Start switches the game state to Achievements and asks App42 for the user's achievements
 * in "Pobble Achievements". GetAchievementsCallBack fills a name-sorted list and sets a received
 * flag. OnGUI polls that flag to choose between a loading message, a no-achievements message and
 * the list. Escape or the exit button restores the earlier game state and removes the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.achievement;

public class AchievementDisplay : MonoBehaviour
{	
	private Vector2 scrollPos;
	private float scrlSpeed;
	private GetAchievementsCallBack callBack = new GetAchievementsCallBack();
	private GUIStyle style = GUIHandler.pobbleSkin.GetStyle("achievement_icon");
	/// <summary>
	/// Holds the game state from before the panel opened, which Close restores.
	/// </summary>
	private GameStateManager.GameStates cachedState;
	
	private void Start()
	{
		// The state must be cached before the next line overwrites it.
		cachedState = GameStateManager.state;
		GameStateManager.state = GameStateManager.GameStates.Achievements;
		if (GameManager.userID != null)
			App42Helper.achievementService.GetAllAchievementsForUserInGame(GameManager.userID, "Pobble Achievements", callBack);
		else
			App42Helper.achievementService.GetAllAchievementsForUserInGame("NoID", "Pobble Achievements", callBack);
	}
	
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) Close();
	}
	
	private void Close()
	{
		GameStateManager.state = cachedState;
		Destroy(this);
	}
	
	private void OnGUI()
	{
		GUIHandler.SetGUIScale(480, 300);
		GUI.contentColor = Color.blue;
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(480), 0, 480, 280), GUIHandler.pobbleSkin.GetStyle("gui_panel"));
		GUI.Label(new Rect(GUIHandler.centredX(208), 13, 208, 19), string.Empty, GUIHandler.pobbleSkin.GetStyle("achievements_title"));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(string.Empty, GUIHandler.pobbleSkin.GetStyle("exit"))) Close();
		GUILayout.EndHorizontal();
		GUILayout.Space(-24);
		if (!callBack.responseReceived())
		{
			GUILayout.Space(90);
			GUILayout.Label("Loading achievements data...", GUIHandler.pobbleSkin.GetStyle("leaderboard_centred_text"), GUILayout.Width(360));
		}
		else if (callBack.achievements == null)
		{
			// Only a failed request reaches this branch, since OnException sets achievements to
			// null. An empty result still shows the list, with every entry locked.
			GUILayout.Space(90);
			GUILayout.Label("No achievements have been unlocked.", GUIHandler.pobbleSkin.GetStyle("leaderboard_centred_text"), GUILayout.Width(360));
		}
		else
		{
			GUILayout.BeginArea(new Rect(60, 60, 378, 188));
			//--- Scrolling
			if (Input.touchCount > 0) if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				// Each moved touch adds a fifth of its vertical drag to the speed, so the list
				// keeps gliding after the finger lifts.
				scrlSpeed += Input.GetTouch(0).deltaPosition.y / 5;
			}
			// The speed is applied, then shrinks by a fifteenth toward zero on every OnGUI call: a
			// speed of 15 becomes 14, then about 13.07. The clamps stop it from crossing zero.
			scrollPos.y += scrlSpeed;
			if (scrlSpeed > 0)
			{
				scrlSpeed -= scrlSpeed / 15f;
				if (scrlSpeed < 0) scrlSpeed = 0;
			}
			if (scrlSpeed < 0)
			{
				scrlSpeed += Math.Abs(scrlSpeed) / 15f;
				if (scrlSpeed > 0) scrlSpeed = 0;
			}
			scrollPos = GUILayout.BeginScrollView(scrollPos);
			
			foreach (KeyValuePair<string, Achievement> kvp in callBack.achievements)
			{
				Achievement ach = kvp.Value;
				GUILayout.Box(string.Empty, GUIHandler.pobbleSkin.GetStyle("achievement_display_panel"));
				// Pulls the row up by the panel's height plus 2, so the icon and text draw on top
				// of the panel box just drawn.
				GUILayout.Space(-GUIHandler.pobbleSkin.GetStyle("achievement_display_panel").fixedHeight - 2);
				GUILayout.BeginHorizontal();
				// The shared style's background is replaced for each row before its icon is drawn.
				style.normal.background = AchievementManager.GetAchievementIcon(ach.description);
				GUILayout.Space(15);
				GUILayout.Box(string.Empty, style);
				GUILayout.Space(5);
				// Shows the name, the description text before '>', and the date the achievement
				// was earned.
				GUILayout.Label(ach.name + '\n' + ach.description.Split('>')[0] + "\nAchieved on: " + ach.achievedOn.ToShortDateString());
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
			}
			
			GUI.contentColor = new Color(0.25f, 0.25f, 0.25f);
			// Draws one padlock row per achievement not yet unlocked. With 10 entries in
			// allAchievements and 3 received, this draws 7 rows; if the received count is equal or
			// larger, the loop runs zero times.
			for (int i=0; i<AchievementManager.allAchievements.Count - callBack.achievements.Count; i++)
			{
				GUILayout.Box(string.Empty, GUIHandler.pobbleSkin.GetStyle("achievement_display_panel"));
				GUILayout.Space(-GUIHandler.pobbleSkin.GetStyle("achievement_display_panel").fixedHeight - 2);
				GUILayout.BeginHorizontal();
				style.normal.background = AchievementManager.PadLock;
				GUILayout.Space(15);
				GUILayout.Box(string.Empty, style);
				GUILayout.Space(5);
				GUILayout.Label("Secret\nPlay Pobble more to unlock this achievement\n");
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		GUILayout.EndArea();
		GUIHandler.ResetGUIScale();
	}
	
	#region Inner Classes
	public class GetAchievementsCallBack : App42CallBack 
	{
		public bool received = false;
		
		/// <summary>
		/// Keyed by achievement name, so entries list in name order. SortedList.Add throws on a
		/// duplicate name, and in that case received is never set.
		/// </summary>
		public SortedList<string, Achievement> achievements = new SortedList<string, Achievement>();
		IList<Achievement> unsortedAchievements = new List<Achievement>();
		
		public void OnSuccess(object response)  
		{
			unsortedAchievements = (IList<Achievement>)response;
			foreach (Achievement ach in unsortedAchievements)
			{
				achievements.Add(ach.name, ach);
			}
			// Set after the list is filled, so OnGUI leaves the loading message only once every
			// entry has been added.
			received = true;
		}
		
		public void OnException(Exception e)
		{
			achievements = null;
			received = true;
		}
		
		public bool responseReceived()
		{
			return received;
		}
	}
	#endregion
}
