// Rules and error paths under the services, texts and menus.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;

public class ServiceRuleTests
{
	/// <summary>
	/// Counts drawn lines equal to the whole text, so a label drawn twice counts 2.
	/// </summary>
	static int Count(string line) { return Engine.Drawn.Count(l => l == line); }

	/// <summary>
	/// Reads arguments as key, value pairs: Entry("a", "1", "b", "2") gives {a: "1", b: "2"};
	/// callers pass an even count.
	/// </summary>
	static Dictionary<string, object> Entry(params string[] kv)
	{
		var d = new Dictionary<string, object>();
		for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
		return d;
	}

	// Logs in to Facebook with the scope and reloads the permissions as the game does after a login.
	static void Grant(string scope)
	{
		FB.Login(scope);
		// MoveNext runs the coroutine only up to its first yield.
		App42Helper.instance.LoadPermissions().MoveNext();
	}

	static Sprite[] Glyphs(GameObject text)
	{
		// Sprites of the text's renderers in hierarchy order, so tests can compare letters by
		// index.
		return text.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite).ToArray();
	}

	// App42Helper

	[Fact]
	public void SaveScorePicksTheBoardByLevelAndPastThirtyShowsTheError()
	{
		Game.Boot();
		// Past level 30 no board is picked: the error label shows, score_saved does not, and
		// nothing is stored.
		App42Helper.SaveScore("Level 31", 10);
		Engine.Step();
		Assert.True(Game.Drawn("Label: error_saving_score"));
		Assert.False(Game.Drawn("Label: score_saved"));
		Assert.Empty(ServiceAPI.boards);
		// Levels 10, 20 and 30 go to the beginner, intermediate and advanced boards, one entry
		// each.
		App42Helper.SaveScore("Level 10", 100);
		App42Helper.SaveScore("Level 20", 200);
		App42Helper.SaveScore("Level 30", 300);
		Engine.Step();
		Assert.True(Game.Drawn("Label: score_saved"));
		Assert.Equal(100, ServiceAPI.boards["Beginner Leaderboard"].Single().value);
		Assert.Equal(200, ServiceAPI.boards["Intermediate Leaderboard"].Single().value);
		Assert.Equal(300, ServiceAPI.boards["Advanced Leaderboard"].Single().value);
	}

	[Fact]
	public void HasPermissionReadsBothEntryShapes()
	{
		// Two entry shapes are read: a "permission" name whose "status" must be "granted", or the
		// permission itself as a key whose value must be "1"; an empty list, "declined" or "0" all
		// give false.
		App42Helper.permissions = new List<object>();
		Assert.False(App42Helper.HasPermission("publish_actions"));
		App42Helper.permissions = new List<object> { Entry("permission", "email", "status", "granted"), Entry("permission", "publish_actions", "status", "granted") };
		Assert.True(App42Helper.HasPermission("publish_actions"));
		App42Helper.permissions = new List<object> { Entry("permission", "publish_actions", "status", "declined") };
		Assert.False(App42Helper.HasPermission("publish_actions"));
		App42Helper.permissions = new List<object> { Entry("email", "1", "publish_actions", "1") };
		Assert.True(App42Helper.HasPermission("publish_actions"));
		App42Helper.permissions = new List<object> { Entry("publish_actions", "0") };
		Assert.False(App42Helper.HasPermission("publish_actions"));
	}

	[Fact]
	public void FailedGuestLoginCreatesTheUserAndNoConnectionShowsThePopUp()
	{
		Game.Boot();
		// A normal boot leaves exactly one user, the current userID.
		Assert.Equal(GameManager.userID, ServiceAPI.users.Keys.Single());
		Engine.Reset();
		ServiceAPI.Reset();
		// With engine and service reset and offline, start-up shows the no-connection popup, still
		// reaches the main menu, and sets no userID and no user.
		ServiceAPI.offline = true;
		GameManager.userID = null;
		GameStateManager.state = GameStateManager.GameStates.Loading;
		Program.Start(null);
		Assert.True(Game.Drawn("Label: no_network_connection"));
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Assert.Null(GameManager.userID);
		Assert.Empty(ServiceAPI.users);
	}

	// AchievementManager

	[Fact]
	public void UnlockShowsOneBannerForAKnownAchievementOnly()
	{
		Game.Boot();
		Game.Define("Gem Collector");
		// An undefined name shows no banner; unlocking a known one twice shows one banner and one
		// name label.
		AchievementManager.UnlockAchievement("Unknown");
		Engine.Step();
		Assert.Equal(0, Count("Label: Achievement Unlocked"));
		AchievementManager.UnlockAchievement("Gem Collector");
		AchievementManager.UnlockAchievement("Gem Collector");
		Engine.Step();
		Assert.Equal(1, Count("Label: Achievement Unlocked"));
		Assert.Equal(1, Count("Label: Gem Collector"));
	}

	[Fact]
	public void AchievementIconIsNamedAfterTheArrow()
	{
		// The part after '>' names the icon; "Default" or no '>' gives DefaultIcon.
		Assert.Equal("RedBalloon", AchievementManager.GetAchievementIcon("Release A Balloon>RedBalloon").name);
		Assert.Same(AchievementManager.DefaultIcon, AchievementManager.GetAchievementIcon("Pop It>Default"));
		Assert.Same(AchievementManager.DefaultIcon, AchievementManager.GetAchievementIcon("Pop It"));
	}

	// SectionSelector

	[Fact]
	public void NoScoreOnTheBoardStartsAtZero()
	{
		Game.Boot();
		PlayerPrefs.SetString("HighScoreAtStart", "500");
		// With no beginner score on the board, HighScoreAtStart is reset from "500" to "0".
		Game.Run("touch Start", "click Beginner", "wait 1");
		Assert.Equal("Level 01", Application.loadedLevelName);
		Assert.Equal("0", PlayerPrefs.GetString("HighScoreAtStart"));
	}

	[Fact]
	public void IntermediateCarriesTheBeginnerBest()
	{
		Game.Boot();
		PlayerPrefs.SetInt("progressLevel", 1);
		App42Helper.SaveScore("Level 02", 1200);
		App42Helper.SaveScore("Level 03", 3000);
		App42Helper.SaveScore("Level 12", 4500);
		// The intermediate start carries the best beginner score, 3000 over 1200, as
		// BeginnerScoreToAdd and on the HUD, and takes its starting hi-score, 4500, from the Level
		// 12 score.
		Game.Run("touch Start", "click Intermediate", "wait 1");
		Assert.Equal("Level 11", Application.loadedLevelName);
		Assert.Equal(3000, GameManager.BeginnerScoreToAdd);
		Assert.Equal("4500", PlayerPrefs.GetString("HighScoreAtStart"));
		Assert.Contains("SCORE 3000", Game.Hud());
	}

	// TextHandler

	[Fact]
	public void UpdateTextPadsLeftTextAndChangesOnlyDifferingLetters()
	{
		Game.Boot();
		GameObject text = TextHandler.CreateTextSprite("ABCDE");
		Sprite mark = new Sprite();
		// The first letter gets a marker sprite so the test can see it is not replaced.
		text.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = mark;
		Sprite[] before = Glyphs(text);
		TextHandler.UpdateText(text, "AXC");
		Sprite[] after = Glyphs(text);
		// "AXC" over five letters is padded to "AXC  ": A and C keep their sprites, X gets the X
		// glyph, both trailing spaces share one sprite, and the old fourth sprite is replaced.
		Assert.Equal("AXC  ", text.name);
		Assert.Same(mark, after[0]);
		Assert.Same(before[2], after[2]);
		Assert.Same(Glyphs(TextHandler.CreateTextSprite("AX  "))[1], after[1]);
		Assert.Same(after[3], after[4]);
		Assert.NotSame(before[3], after[3]);
		// Padding with centre alignment is rejected with ArgumentException.
		Assert.Throws<ArgumentException>(() => TextHandler.UpdateText(text, "AB", ' ', true, TextAlignment.Center));
	}

	[Fact]
	public void AlignmentShiftsByTheWidth()
	{
		Game.Boot();
		float w = TextHandler.CreateTextSprite("ABC").GetComponent<TextSpriteData>().width;
		Assert.True(w > 0);
		Func<TextAlignment, float> x = a => TextHandler.CreateTextSprite("ABC", null, a).transform.GetChild(0).position.x;
		// Right alignment shifts the first letter left by w/100 and centre by w/200: w = 96 gives
		// -0.96 and -0.48.
		Assert.Equal(0, x(TextAlignment.Left), 4);
		Assert.Equal(-w / 100, x(TextAlignment.Right), 4);
		Assert.Equal(-w / 200, x(TextAlignment.Center), 4);
	}

	// Menus

	[Fact]
	public void OptionsCancelKeepsTheSavedValues()
	{
		Game.Boot();
		PlayerPrefs.SetFloat("MusicVolume", 0.25f);
		// Cancel leaves the saved 0.25 untouched, and reopening the screen shows the slider at
		// 0.25.
		Game.Run("touch Options", "slide 1 0.75", "click Cancel");
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Game.Run("touch Options");
		Assert.True(Game.Drawn("Slider: 0.25"));
	}

	[Fact]
	public void AchievementsScreenShowsTheFailureText()
	{
		Game.Boot();
		ServiceAPI.offline = true;
		Game.Run("touch Achievements");
		// Offline, the achievements screen shows the fallback text.
		Assert.True(Game.Drawn("Label: No achievements have been unlocked."));
	}

	[Fact]
	public void FacebookPostsAskFirstWithoutPublishPermission()
	{
		Game.Play();
		// With only email granted, both post components ask yes or no, two prompts each kind, and
		// nothing is posted.
		Grant("email");
		GameManager.instance.gameObject.AddComponent<FBPostScore>();
		GameManager.instance.gameObject.AddComponent<FBCompleteLevel>();
		Engine.Wait(1);
		Assert.Equal(2, Count("Button: yes"));
		Assert.Equal(2, Count("Button: no"));
		Assert.Empty(FB.scorePosts);
		Assert.Empty(FB.storyPosts);
		Game.Play();
		GameManager.instance.DoScore(Vector2.zero, 50);
		// After granting publish_actions neither asks: the score posts as "50" and the story goes
		// out at once.
		Grant("publish_actions");
		GameManager.instance.gameObject.AddComponent<FBPostScore>();
		GameManager.instance.gameObject.AddComponent<FBCompleteLevel>();
		Engine.Wait(1);
		Assert.Equal(0, Count("Button: yes"));
		Assert.Equal("50", FB.scorePosts.Single().data["score"]);
		Assert.EndsWith("PBlevel_01.html", FB.storyPosts.Single().data["level"]);
	}

	[Fact]
	public void PauseMenuGoesToTheMainMenuThroughTheAd()
	{
		// The pause menu reaches the main menu whether or not an ad is ready; the ad is shown only
		// when it is.
		foreach (bool ready in new[] { true, false })
		{
			Game.Play();
			AdBuddizBinding.adReady = ready;
			Game.Run("key Escape");
			Assert.Equal(GameStateManager.GameStates.Paused, GameStateManager.state);
			Game.Run("click main_menu", "wait 1");
			Assert.Equal(ready ? 1 : 0, AdBuddizBinding.adsShown);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}
}
