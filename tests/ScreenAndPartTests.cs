/*
 * Tests drive booted or playing scenes through Game.Run scripts of touches, slider moves, clicks,
 * key presses and waits, then check PlayerPrefs, GameStateManager.state, lines in Engine.Drawn,
 * and the records kept by ServiceAPI and the ad bindings. They cover the options and achievements
 * screens, achievement creation over time, the level story prompt, touch texts and end-of-section
 * menus, the text demo, the debug scenes and small self-managing parts. Each test starts from
 * Game.Boot or Game.Play. Touchable builds a touch text inside Engine.Build, and Press touches
 * that text's screen point and steps once so the touch is handled.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using Xunit;

public class ScreenAndPartTests
{
	[Fact]
	public void OptionsSetMusicLiveSaveOnOkayAndApplyAtBoot()
	{
		Game.Boot();
		AudioSource music = MusicTrack.audioSource;
		// Slider 1 sets the music volume at once; slider 2 is stored as SFXVolume, but nothing is
		// saved before Okay.
		Game.Run("touch Options", "slide 1 0.2", "slide 2 0.7");
		Assert.Equal(0.2f, music.volume);
		Assert.False(PlayerPrefs.HasKey("MusicVolume"));
		Game.Run("click Okay");
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("SFXVolume"));
		// Cancel puts the saved volume back on the music
		Game.Run("touch Options", "slide 1 0.9", "click Cancel");
		Assert.Equal(0.2f, music.volume);
		// Escape acts like Cancel.
		Game.Run("touch Options", "slide 1 0.9", "key Escape");
		Assert.Equal(0.2f, music.volume);
		// a restart keeps the prefs: the new music reads them
		Object.Destroy(music.gameObject);
		Application.LoadLevel(0);
		Engine.Wait(1);
		Assert.NotSame(music, MusicTrack.audioSource);
		Assert.Equal(0.2f, MusicTrack.audioSource.volume);
	}

	[Fact]
	public void AchievementsScreenListsEarnedAndLockedAndCloses()
	{
		Game.Boot();
		Game.Define("Gem Collector", "Perfect", "Balloon Releaser");
		AchievementManager.GetAchievements();
		AchievementManager.UnlockAchievement("Gem Collector");
		// One achievement is earned and two are locked: the earned one is drawn with today's short
		// date, each locked one as Secret, and each of the three gets an icon box.
		Game.Run("wait 4", "touch Achievements");
		Assert.Equal(GameStateManager.GameStates.Achievements, GameStateManager.state);
		Assert.Contains("Label: Gem Collector\nGem Collector\nAchieved on: " + System.DateTime.Now.ToShortDateString(), Engine.Drawn);
		Assert.Equal(2, Engine.Drawn.Count(l => l.StartsWith("Label: Secret\n")));
		Assert.Equal(3, Engine.Drawn.Count(l => l == "Box: achievement_icon"));
		// Both exit and Escape return to the main menu and remove the AchievementDisplay from
		// Menu.
		Game.Run("click exit");
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Assert.Null(Game.Find("Menu").GetComponent<AchievementDisplay>());
		Game.Run("touch Achievements", "key Escape");
		Assert.Equal(GameStateManager.GameStates.MainMenu, GameStateManager.state);
		Assert.Null(Game.Find("Menu").GetComponent<AchievementDisplay>());
	}

	[Fact]
	public void CreateAchievementsRegistersOneASecond()
	{
		Game.Boot();
		AchievementCreator.CreateAchievements();
		// At one a second, ten seconds allow 9 to 12 to absorb timing; after 135 seconds all 131
		// are registered.
		Engine.Wait(10);
		Assert.InRange(ServiceAPI.achievements.Count, 9, 12);
		Engine.Wait(125);
		Assert.Equal(131, ServiceAPI.achievements.Count);
	}

	[Fact]
	public void LevelStoryAsksFirstThenPostsAtOnce()
	{
		Game.Play();
		GameObject level = Game.Find("Blocks");
		level.AddComponent<FBCompleteLevel>();
		// The first FBCompleteLevel asks yes or no before posting anything; after yes,
		// publish_actions is granted and the story's level entry ends with the level 01 file.
		Engine.Step();
		Assert.True(Game.Drawn("Button: yes") && Game.Drawn("Button: no"));
		Assert.Empty(FB.storyPosts);
		Game.Run("click yes", "wait 0.1");
		Assert.Contains("publish_actions", FB.granted);
		Assert.EndsWith("PBlevel_01.html", FB.storyPosts.Single().data["level"]);
		Assert.Equal(GameStateManager.GameStates.Playing, GameStateManager.state);
		// With the permission now held, a second one posts straight away with no prompt.
		level.AddComponent<FBCompleteLevel>();
		Engine.Step();
		Assert.False(Game.Drawn("Button: yes"));
		Assert.Equal(2, FB.storyPosts.Count);
	}

	[Fact]
	public void TouchTextsTintScaleAndAct()
	{
		Game.Play("Level 20");
		// Next on Level 20 stays on the level and draws a message naming all the intermediate
		// levels.
		Game.Run("touch Next", "wait 1");
		Assert.Equal("Level 20", Application.loadedLevelName);
		Assert.Contains(Engine.Drawn, l => l.Contains("all the intermediate levels"));
		Game.Play("Level 30");
		GameObject next = Game.Find("Next");
		SpriteRenderer letter = next.transform.GetChild(0).GetComponent<SpriteRenderer>();
		// A press tints the letters gray and scales the text to 1.1; one step later both are back
		// to white and 1.
		Press(next);
		Assert.Equal(Color.gray, letter.color);
		Assert.Equal(1.1f, next.transform.localScale.x, 4);
		Engine.Step();
		Assert.Equal(Color.white, letter.color);
		Assert.Equal(1f, next.transform.localScale.x, 4);
		// A second later Next from Level 30 has loaded GameComplete, and its Main Menu shows one
		// interstitial on the way.
		Engine.Wait(1);
		Assert.Equal("GameComplete", Application.loadedLevelName);
		Game.Run("touch Main Menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);

		GameManager gm = Game.Play();
		Game.Find("Next").SetActive(false);
		gm.PauseGame();
		GameObject text = Touchable<GamePausedButtonScript>("Continue");
		Press(text);
		Engine.Step();
		Assert.Equal(GameStateManager.GameStates.Playing, GameStateManager.state);
		Object.Destroy(text);
		Engine.Step();
		// The Main Menu press delays the load: the level is still Level 01 after the step and
		// MainMenu by 0.12 s.
		Press(Touchable<GameOverButtonScript>("Main Menu"));
		Engine.Step();
		Assert.Equal("Level 01", Application.loadedLevelName);
		Engine.Wait(0.12f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TextDemoBuildsPlacesAndCounts()
	{
		Game.Boot("TextDemo");
		Transform col = Game.Find("Column").transform, demo = Game.Find("TEXT DEMO").transform;
		Assert.Equal(2f, col.position.y, 4);
		Assert.Equal(-1.44f, demo.GetChild(0).position.x, 4);
		Assert.Equal(Color.yellow, demo.GetChild(8).GetComponent<SpriteRenderer>().color);
		// scoreText is private, so reflection reads it; the text's padded string is its name,
		// hence TrimEnd.
		GameObject score = (GameObject)typeof(MainCameraScript).GetField("scoreText", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Game.Find("Main Camera").GetComponent<MainCameraScript>());
		Assert.Equal("SCORE 8", score.name.TrimEnd());
		Engine.Wait(1);
		// One second adds 10, from SCORE 8 to SCORE 18.
		Assert.Equal("SCORE 18", score.name.TrimEnd());
		Assert.Same(TextHandler.chars['8' + 73], score.transform.GetChild(7).GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void DebugScenesDoWhatTheirButtonsSay()
	{
		Game.Boot("TestAch");
		// Each debug button does what it names: a test achievement label, the score error popup, a
		// login.
		Game.Run("click Show Banner", "click Show Popup", "click Log In");
		Assert.Contains(Engine.Drawn, line => line.StartsWith("Label: Test achievement"));
		Assert.True(Game.Drawn("Label: error_saving_score") && FB.IsLoggedIn);
		Game.Run("click Post to Facebook", "click Post Story");
		Assert.Single(FB.feedPosts);
		Assert.Contains("publish_actions", FB.granted);
		// Post Story asks for publish_actions and adds FBCompleteLevel to the TestAch object.
		Assert.NotNull(Game.Find("TestAch").GetComponent<FBCompleteLevel>());

		Game.Boot("FBSignIn");
		Game.Run("click Login");
		Assert.True(FB.IsLoggedIn && FB.granted.Contains("publish_actions"));

		Game.Boot("UserTest");
		Game.Run("click New User");
		Assert.True(ServiceAPI.users.ContainsKey("Test Player"));
		Game.Run("click Authenticate");
		Assert.Contains(Engine.Drawn, l => l.StartsWith("Label: User: Test Player\n"));
	}

	[Fact]
	public void SmallPartsKeepThemselvesAndExpire()
	{
		GameManager gm = Game.Play("Level 14");
		Transform wall = Game.Find("Bottom Wall").transform;
		float x = wall.localPosition.x;
		GameObject music2 = new GameObject("Music");
		music2.AddComponent<AudioSource>();
		music2.AddComponent<MusicTrack>();
		DebugManager.enable();
		DebugManager.AddString("log line");
		Engine.Step();
		// After one step the Level 14 bottom wall has moved, the second Music object is gone while
		// one Music remains, and no Boundary Marker exists.
		Assert.NotEqual(x, wall.localPosition.x);
		Assert.True(!music2 && Game.Find("Music") && Game.Drawn("Label: log line"));
		Assert.DoesNotContain(Program.Objects(), o => o.name == "Boundary Marker");
		gm.gameObject.AddComponent<DebugMessage>().message = "note";
		PopUp.Show(gm.gameObject, Vector2.zero, 2, "pop");
		// From 8 lives, Next leads to 10 and shows the bonus-lives object; Music survives the
		// level change.
		gm.lives = 8;
		Game.Run("touch Next", "wait 1");
		Assert.True(Game.Find("Music"));
		Assert.Equal(10, gm.lives);
		GameObject bonus = Game.Find("BonusLivesPrefab(Clone)");
		Assert.True(bonus.activeSelf && Game.Drawn("Label: note") && Game.Drawn("Label: pop"));
		// The 2 s pop-up and the bonus object are gone 3.2 s on; the debug note outlasts them but
		// is gone 6 s later.
		Engine.Wait(3.2f);
		Assert.False(bonus.activeSelf || Game.Drawn("Label: pop"));
		Engine.Wait(6);
		Assert.False(Game.Drawn("Label: note"));
		// Loading the initialisation scene again leaves one GameManager, the same instance.
		Application.LoadLevel("InitialisationScene");
		Engine.Step();
		Assert.Single(Program.Objects(), o => o.name == "GameManager");
		Assert.Same(gm, GameManager.instance);
	}

	static void Press(GameObject text)
	{
		// The main camera turns the object's world position into the touched screen point; the
		// step lets the touch be handled.
		Engine.Touch(Camera.main.WorldToScreenPoint(text.transform.position));
		Engine.Step();
	}

	// A touch text as a scene makes one, seen by the main camera.
	static GameObject Touchable<T>(string text) where T : TouchTextScript
	{
		GameObject go = null;
		Engine.Build(() => {
			go = TextHandler.CreateTextSprite(text, Camera.main.transform.position + Vector3.forward * 10, Vector3.one, null, TextAlignment.Center);
			// The box is 0.32 wide per character and 0.4 high, so "Continue" (8 characters) is
			// 2.56 wide.
			go.AddComponent<BoxCollider>().size = new Vector3(text.Length * .32f, .4f, 1);
			// textCam is the main camera, the same one Press uses to find the screen point.
			go.AddComponent<T>().textCam = Camera.main;
		});
		return go;
	}
}
