// Test helpers: start the game as the start program does, with the engine, the services and the game's statics cleared.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	// Boots from scene 0 (or the debug scene named) to where the start program hands over; with a folder,
	// the prefs and the service's store are kept in files there.
	public static void Boot(string scene = null, string folder = null)
	{
		Engine.Reset();
		FB.Reset();
		ServiceAPI.Reset();
		AdMobAndroid.Reset();
		AdBuddizBinding.Reset();
		GameManager.userID = null;
		GameManager.profile = null;
		GameManager.friends = null;
		GameManager.userTexture = null;
		GameManager.userFirstName = string.Empty;
		GameManager.BeginnerScoreToAdd = GameManager.IntermediateScoreToAdd = 0;
		AchievementManager.allAchievements = null;
		App42Helper.permissions = new List<object>();
		GameStateManager.state = GameStateManager.GameStates.Loading;
		TextHandler.textColour = Color.white;
		if (folder != null)
		{
			Engine.PrefsFile = System.IO.Path.Combine(folder, "prefs.json");
			ServiceAPI.storeFile = System.IO.Path.Combine(folder, "store.json");
		}
		Program.Start(scene);
	}

	// Boots, then starts a run at the level named, as the section select does.
	public static GameManager Play(string level = "Level 01")
	{
		Boot();
		PlayerPrefs.SetString("StartLevel", level);
		Application.LoadLevel("InitialisationScene");
		Engine.Wait(1);
		return GameManager.instance;
	}

	// Typed commands of the start program.
	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	public static GameObject Find(string name) { return Program.Find(name); }

	// The HUD texts shown under the main camera.
	public static string[] Hud()
	{
		return GameManager.instance.mainCam.GetComponentsInChildren<TextSpriteData>().Select(t => t.name.TrimEnd()).ToArray();
	}

	public static bool Drawn(string line) { return Engine.Drawn.Contains(line); }

	// Registers achievements with the service, as the admin call does (without its one-a-second pace).
	public static void Define(params string[] names)
	{
		foreach (string name in names)
			new ServiceAPI("", "").BuildAchievementService().CreateAchievement(name, name + ">GoldRibbon");
	}
}
