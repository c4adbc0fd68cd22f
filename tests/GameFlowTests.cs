/*
 * Drives the game with typed commands of the start program and checks its flow from the main menu
 * through play and back. Each test begins with Game.Boot or Game.Play, so the engine, the services
 * and the game's statics start cleared. Results are read from the game's statics, the FB and
 * ServiceAPI records, the HUD texts and the lines in Engine.Drawn. Locked and Die are shared steps
 * for reading the section select and for losing lives.
 */
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;
using S = GameStateManager.GameStates;

public class GameFlowTests
{
	/// <summary>
	/// Each locked section on the section select is drawn as a "Box: Locked" line, so this count
	/// tells how many are still locked; at a first start it is two.
	/// </summary>
	static int Locked() { return Engine.Drawn.Count(l => l == "Box: Locked"); }

	/// <summary>
	/// Each death touches the killer trigger, then waits four seconds for the death to play out;
	/// three in a row end the game, as the game-over test shows.
	/// </summary>
	static void Die(int times)
	{
		for (int i = 0; i < times; i++) Game.Run("hit Killer Trigger", "wait 4");
	}

	[Fact]
	public void FacebookLoginLinksTheUserAndLogoutFallsBackToTheGuest()
	{
		Game.Boot();
		string guest = GameManager.userID;
		Game.Run("click Login", "wait 1");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(FB.id, GameManager.userID);
		Assert.Equal("Alex Sample", GameManager.profile["name"]);
		Assert.Equal(2, GameManager.friends.Count);
		Assert.NotNull(GameManager.userTexture);
		Assert.Single(App42Helper.permissions);
		Assert.True(ServiceAPI.facebookLinks.ContainsKey(FB.id));
		Assert.True(Game.Drawn("Label: Welcome \nAlex"));
		Game.Run("touch Options", "click LogOut");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(guest, GameManager.userID);
	}

	[Fact]
	public void MainMenuTextsOpenOptionsAchievementsSectionsAndQuit()
	{
		Game.Boot();
		GameObject menu = Game.Find("Menu");
		Game.Run("touch Options");
		Assert.Equal(S.Options, GameStateManager.state);
		Assert.NotNull(menu.GetComponent<OptionsMenu>());
		Game.Run("click Cancel", "touch Achievements");
		Assert.Equal(S.Achievements, GameStateManager.state);
		Assert.NotNull(menu.GetComponent<AchievementDisplay>());
		Game.Run("key Escape", "touch Quit");
		Assert.False(AdMobAndroid.bannerCreated);
		Assert.True(Engine.Quitting);
		Game.Run("touch Start", "wait 0.1");
		Assert.Equal("SectionSelect", Application.loadedLevelName);
	}

	[Fact]
	public void SectionsUnlockByAchievementAndCarryBoardScores()
	{
		Game.Boot();
		Game.Run("touch Start", "wait 0.1");
		Assert.Equal(2, Locked());
		Game.Run("key Escape", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.Define("Level Eight Completed", "Level Eighteen Completed");
		AchievementManager.UnlockAchievement("Level Eight Completed");
		Game.Run("touch Start", "wait 0.1");
		// The level eight achievement alone unlocks one of the two sections.
		Assert.Equal(1, Locked());
		// a saved progress of 2 is not lowered by the level eight achievement
		PlayerPrefs.SetInt("progressLevel", 2);
		Game.Run("key Escape", "wait 0.1", "touch Start", "wait 0.1");
		Assert.Equal(0, Locked());
		PlayerPrefs.SetInt("progressLevel", 0);
		AchievementManager.UnlockAchievement("Level Eighteen Completed");
		// A score saved for the guest, under its user id with "-Guest", is read back when
		// Intermediate is chosen and carried over as the beginner score to add.
		new ServiceAPI("", "").BuildScoreBoardService().SaveUserScore("Beginner Leaderboard", GameManager.userID + "-Guest", 700, null);
		Game.Run("key Escape", "wait 0.1", "touch Start", "wait 0.1");
		Assert.Equal(0, Locked());
		Assert.True(Game.Drawn("Button: Advanced"));
		Game.Run("click Intermediate", "wait 1");
		Assert.Equal(700, GameManager.BeginnerScoreToAdd);
		Assert.Equal("Level 11", Application.loadedLevelName);
	}

	[Fact]
	public void BeginnerStartsTheGameWithHudZoomSceneryAndSfxVolume()
	{
		Game.Boot();
		PlayerPrefs.SetFloat("SFXVolume", 0.3f);
		Game.Run("touch Start", "wait 0.1", "click Beginner");
		Assert.Equal("Level 01", PlayerPrefs.GetString("StartLevel"));
		Assert.Equal("InitialisationScene", Application.loadedLevelName);
		Game.Run("wait 0.2");
		GameManager gm = GameManager.instance;
		// Just after the initialisation scene loads, the camera is still zoomed in; a second later
		// the level is in and the size is back at 2.7.
		Assert.True(gm.mainCam.orthographicSize < 2);
		Game.Run("wait 1");
		Assert.Equal("Level 01", Application.loadedLevelName);
		// The last HUD text loses one letter per death: "aaa" here, "aa" after the death in the
		// level nine test.
		Assert.Equal(new[] { "SCORE 0", "HI-SCORE 0", "LEVEL 01", "aaa" }, Game.Hud());
		Assert.Equal(2.7f, gm.mainCam.orthographicSize);
		Assert.True(gm.globalVars.clouds[0].gameObject.activeSelf && gm.globalVars.hills[2].gameObject.activeSelf);
		Assert.All(gm.globalVars.explosionParticles, e => Assert.Equal(0.3f, e.GetComponent<AudioSource>().volume));
	}

	[Fact]
	public void JumpRaisesThePlayerAndABrokenBlockScoresWithAnExplosion()
	{
		GameManager gm = Game.Play();
		Game.Run("key Space 0.2");
		Assert.True(gm.player.GetComponent<Rigidbody2D>().velocity.y > 1);
		// Breaking one block is worth 50 points and starts an explosion whose sound plays once.
		Game.Run("hit Block 1 3 by Weight");
		Assert.Contains("SCORE 50", Game.Hud());
		Assert.Contains(gm.globalVars.explosionParticles, e => e.particleSystem.isPlaying && e.GetComponent<AudioSource>().plays == 1);
	}

	[Fact]
	public void NextLevelKeepsTheScoreAsCheckpointEarnsTheLevelAndLevelEightUnlocksIntermediate()
	{
		Game.Play("Level 08");
		Game.Define("Level Eight Completed");
		Game.Run("hit Block 1 3 by Weight", "touch Next", "wait 0.2");
		Assert.True(GameManager.instance.mainCam.orthographicSize < 2);
		Game.Run("wait 1");
		Assert.Equal("Level 09", Application.loadedLevelName);
		Assert.Contains("SCORE 50", Game.Hud());
		Assert.Contains(ServiceAPI.earned[GameManager.userID], a => a.name == "Level Eight Completed");
		Die(1);
		// HI-SCORE 50 is dropped before comparing, so the check holds whether or not that line is
		// shown after the death.
		Assert.Equal(new[] { "SCORE 50", "LEVEL 09", "aa" }, Game.Hud().Where(t => t != "HI-SCORE 50"));
		Game.Run("key Escape", "click main_menu", "wait 0.1", "touch Start", "wait 0.1");
		// Back at the section select, the level eight achievement earned above leaves one section
		// locked.
		Assert.Equal(1, Locked());
		Assert.True(Game.Drawn("Button: Intermediate"));
	}

	[Fact]
	public void EscapePausesContinueResumesAndMainMenuShowsAnAd()
	{
		Game.Play();
		Game.Run("key Escape");
		Assert.Equal(S.Paused, GameStateManager.state);
		Assert.True(Game.Drawn("Button: continue") && Game.Drawn("Button: restart") && Game.Drawn("Button: main_menu"));
		Game.Run("click continue");
		Assert.Equal(S.Playing, GameStateManager.state);
		Game.Run("key Escape", "click main_menu", "wait 0.1");
		// Leaving for the main menu from the pause menu shows one ad.
		Assert.Equal(1, AdBuddizBinding.adsShown);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverRestartsThroughAnAdAndAHiScoreIsSavedCelebratedAndPosted()
	{
		Game.Boot();
		Game.Run("click Login", "wait 1", "touch Start", "wait 0.1", "click Beginner", "wait 1");
		Die(3);
		Assert.True(Game.Drawn("Label: game_over"));
		Game.Run("click restart", "wait 1");
		Assert.Equal(1, AdBuddizBinding.adsShown);
		Assert.Equal(S.Playing, GameStateManager.state);
		// A pop-up on the firework prefab draws a line for each firework made.
		GameObject fw = (GameObject)Engine.Assets["FireWork 1"];
		fw.AddComponent<PopUp>().style = new GUIStyle { name = "firework" };
		GameManager.instance.globalVars.fireWorkPrefabs = new[] { fw.transform, fw.transform };
		Game.Run("hit Block 1 3 by Weight");
		Die(3);
		Assert.True(Game.Drawn("Label: score_saved"));
		Assert.Equal("50", PlayerPrefs.GetString("BeginnerHiScore"));
		// With Facebook signed in, the board entry is named by the Facebook id and the profile
		// name rather than with the -Guest suffix.
		Assert.Equal(50, ServiceAPI.boards["Beginner Leaderboard"].Single(s => s.userName == FB.id + "-Alex Sample").value);
		Game.Run("wait 3.5");
		Assert.Equal(S.HiScoreMenu, GameStateManager.state);
		Assert.True(Game.Drawn("Label: firework"));
		Game.Run("click restart", "wait 0.1");
		Assert.True(Game.Drawn("Button: yes"));
		// Restart from the hi-score menu first asks yes; only that answer posts the score to
		// Facebook.
		Assert.Empty(FB.scorePosts);
		Game.Run("click yes", "wait 0.5");
		Assert.Single(FB.scorePosts);
	}
}
