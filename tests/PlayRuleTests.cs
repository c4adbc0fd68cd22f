// Rules and error paths of play: score, lives and level flow, the player's forces and deaths, blocks.
using UnityEngine;
using Xunit;

public class PlayRuleTests
{
	static Vector2 O = Vector2.zero;

	/// <summary>
	/// True only when one HUD string equals the text exactly, so "SCORE 50" does not match "SCORE
	/// 500".
	/// </summary>
	static bool Shown(string text) { return System.Array.IndexOf(Game.Hud(), text) >= 0; }

	/// <summary>
	/// Counts pool entries whose own GameObject is active (activeSelf), whatever their parents'
	/// state.
	/// </summary>
	static int Active(Transform[] pool) { return System.Array.FindAll(pool, t => t.gameObject.activeSelf).Length; }

	[Fact]
	public void ScoreIgnoresUnknownValuesPerfectAddsNothingFullPoolStillCounts()
	{
		GameManager gm = Game.Play();
		GlobalVars gv = gm.globalVars;
		// 75 is not a known score value, so only the 50 after it counts.
		gm.DoScore(O, 75);
		gm.DoScore(O, 50);
		Assert.True(Shown("SCORE 50"));
		// -10000 adds nothing to the score but does bring out one Perfect from its pool.
		gm.DoScore(O, -10000);
		Assert.Equal(1, Active(gv.Perfects));
		Assert.True(Shown("SCORE 50") && Shown("HI-SCORE 50"));
		// Four 50s in all, yet only three score50s entries are active, while the score still
		// reaches 200 (50 + 3 × 50).
		for (int i = 0; i < 3; i++) gm.DoScore(O, 50);
		Assert.Equal(3, Active(gv.score50s));
		Assert.True(Shown("SCORE 200"));
	}

	[Fact]
	public void BalloonsWinLivesAt15Then20NoneCountedAtMaxLives()
	{
		GameManager gm = Game.Play();
		// Fifteen balloons win the first life, taking lives to 4.
		for (int i = 0; i < 15; i++) gm.DoBalloonCount();
		Assert.Equal(4, gm.lives);
		// The next life needs 20 more: 19 leave lives at 4 and the 20th makes 5.
		for (int i = 0; i < 19; i++) gm.DoBalloonCount();
		Assert.Equal(4, gm.lives);
		gm.DoBalloonCount();
		Assert.True(gm.lives == 5 && Shown("aaaaa"));
		// The heart sound has played once per life won.
		Assert.Equal(2, gm.globalVars.heart.GetComponent<AudioSource>().plays);
		// At MAX_LIVES a balloon is not counted, so balloonCount reads 0.
		gm.lives = GameManager.MAX_LIVES;
		gm.DoBalloonCount();
		Assert.Equal(0, gm.balloonCount);
	}

	[Fact]
	public void LostLifeResetsScoreToTheLevelCheckpoint()
	{
		GameManager gm = Game.Play();
		gm.DoScore(O, 100);
		// Completing the level carries the 100 points into the next one as its starting score.
		gm.levelWasCompleted = true;
		gm.HandleLevel();
		Engine.Step();
		gm.DoScore(O, 50);
		// Without completion HandleLevel takes a life and reloads the same level, dropping the 50
		// scored there: SCORE 100 shows and lives end at 2.
		gm.HandleLevel();
		Engine.Step();
		Assert.Equal("Level 02", Application.loadedLevelName);
		Assert.True(gm.lives == 2 && Shown("SCORE 100"));
	}

	[Fact]
	public void CompletingTheLastSceneOfTheBuildListWrapsToIndex3()
	{
		GameManager gm = Game.Play();
		// Drops three scenes from index 33 on; completing Level 29 must then load scene index 3.
		Engine.Scenes.RemoveRange(33, 3);
		Application.LoadLevel("Level 29");
		Engine.Step();
		gm.levelWasCompleted = true;
		gm.HandleLevel();
		Engine.Step();
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void OnlyABestAboveTheStartHiScoreGoesToHiScoreMenu()
	{
		GameManager gm = Game.Play();
		// Run 0: 100 is above the starting hi-score, so HiScoreMenu is added. Run 1:
		// HighScoreAtStart is already "100", and an equal best gets GameOverMenu.
		for (int run = 0; run < 2; run++)
		{
			gm.DoScore(O, 100);
			gm.lives = 1;
			gm.HandleLevel();
			Assert.Equal(run == 0, (bool)gm.GetComponent<HiScoreMenu>());
			Assert.Equal(run == 1, (bool)gm.GetComponent<GameOverMenu>());
			Assert.Equal("100", PlayerPrefs.GetString("HighScoreAtStart"));
			gm.Restart();
			Engine.Wait(1);
			// Restart brings a new GameManager, so the reference is taken again from instance.
			gm = GameManager.instance;
		}
	}

	[Fact]
	public void RightwardForceOrLastLifeKillsElseALifeIsLostAndTheSpritesFlash()
	{
		GameManager gm = Game.Play();
		PlayerScript p = gm.player.GetComponent<PlayerScript>();
		SpriteRenderer sr = p.GetComponent<SpriteRenderer>();
		// A platform hit with lives left costs one life and starts the flash instead of killing.
		Game.Run("hit Killer Platform");
		Assert.True(!p.dead && p.flashing && gm.lives == 2);
		Engine.Wait(0.2f);
		// 0.2 s in, the sprite is red at quarter alpha; by 1.4 s the flash is over and it is white
		// again.
		Assert.Equal(new Color(1, 0, 0, .25f), sr.color);
		Engine.Wait(1.2f);
		Assert.True(!p.flashing && sr.color == Color.white);
		// The trigger kills at once and disables the collider, but lives stay at 2.
		Game.Run("hit Killer Trigger");
		Assert.True(p.dead && !p.GetComponent<Collider2D>().enabled && gm.lives == 2);
		Application.LoadLevel("Level 01");
		Engine.Wait(0.1f);
		// On the last life the same platform hit kills.
		gm.lives = 1;
		Game.Run("hit Killer Platform");
		Assert.True(p.dead);
	}

	[Fact]
	public void NoJumpForceFromUpwardSpeed2AndSpringBackTowardXBetweenMinus1_5AndMinus0_5()
	{
		GameManager gm = Game.Play();
		Rigidbody2D rb = gm.player.rigidbody2D;
		// From 1.9 upward, Space lifts vy past 2 in one step; on the next step vy is unchanged, so
		// no jump force is added at that speed.
		rb.velocity = new Vector2(0, 1.9f);
		Engine.Press(KeyCode.Space, 2);
		Engine.Step();
		float y = rb.velocity.y;
		Engine.Step();
		Assert.True(y > 2 && rb.velocity.y == y);
		// At -1.4 and -0.6 there is no push; at -1.6 the player is pushed right and at 0.5 left.
		float[] xs = { -1.6f, -1.4f, -0.6f, 0.5f };
		int[] push = { 1, 0, 0, -1 };
		for (int i = 0; i < 4; i++)
		{
			gm.player.localPosition = new Vector3(xs[i], 0, 20);
			rb.velocity = O;
			Engine.Step();
			Assert.Equal(push[i], System.Math.Sign(rb.velocity.x));
		}
	}

	[Fact]
	public void KillerPlatformSparesAFlashingPlayerAndIsHarmlessFor1_35s()
	{
		GameManager gm = Game.Play();
		Collider2D c = Game.Find("Killer Platform").GetComponent<Collider2D>();
		// Two hits in one run cost one life, since the collider is off after the first.
		Game.Run("hit Killer Platform", "hit Killer Platform");
		Assert.True(gm.lives == 2 && !c.enabled);
		// The collider is still off at 1.25 s and back by 1.35 s.
		Engine.Wait(1.25f);
		Assert.False(c.enabled);
		Engine.Wait(0.1f);
		Assert.True(c.enabled);
		Game.Run("hit Killer Platform");
		Assert.Equal(1, gm.lives);
	}

	[Fact]
	public void BlocksExplodeOnlyWhenHitAbove1_5ByOthersAnchorsOnATrigger()
	{
		GameManager gm = Game.Play();
		GameObject b = Game.Find("Block 1"), anchor = Game.Find("Anchor");
		// Speed 5 with no hitter named and exactly 1.5 by Weight both leave the block whole and
		// score nothing; 1.6 by Weight destroys it.
		Game.Run("hit Block 1 5", "hit Block 1 1.5 by Weight");
		Assert.True(b && Shown("SCORE 0"));
		Game.Run("hit Block 1 1.6 by Weight");
		// A destroyed object tests false through Unity's bool conversion.
		Assert.False(b);
		Assert.True(gm.globalVars.explosionParticles[0].particleSystem.isPlaying);
		// The player entering the anchor's trigger removes it by the next step; the score reads
		// 300 afterwards.
		anchor.SendMessage("OnTriggerEnter2D", gm.player.collider2D);
		Engine.Step();
		Assert.False(anchor);
		Assert.True(Shown("SCORE 300"));
	}

	[Fact]
	public void GemPicksItsEffectByValue()
	{
		GameManager gm = Game.Play();
		Transform[] fx = gm.globalVars.gemParticles;
		GameObject gem2 = (GameObject)Object.Instantiate(Game.Find("Gem"));
		gem2.GetComponent<BlocksScript>().score = 5000;
		Engine.Step();
		Game.Run("hit Gem 0");
		// The original gem plays effect 0 only; the 5000 copy plays effect 1 with its sound, and
		// the score reads 7500 after both.
		Assert.True(fx[0].particleSystem.isPlaying && !fx[1].particleSystem.isPlaying);
		Assert.Equal(5f, fx[0].position.x);
		gem2.SendMessage("OnCollisionEnter2D", new Collision2D(gm.player.gameObject, O));
		Assert.Equal(1, fx[1].GetComponent<AudioSource>().plays);
		Assert.True(fx[1].particleSystem.isPlaying && Shown("SCORE 7500"));
	}

	[Fact]
	public void BlocksTakeTheLevelColourAndTintsAndShowWhenTheCameraReachesThem()
	{
		GameManager gm = Game.Play();
		BlockAppearanceScript look = Game.Find("Blocks").GetComponent<BlockAppearanceScript>();
		GameObject b3 = Game.Find("Block 3");
		// Both blocks share one glyph sprite, and the sky and cloud colours match the tints on
		// Blocks.
		Assert.Same(TextHandler.chars[48], Game.Find("Block 1").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(TextHandler.chars[48], b3.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(look.skyTint, gm.sky.GetComponent<SpriteRenderer>().color);
		Assert.Equal(look.cloudsTint, gm.globalVars.clouds[3].GetComponent<SpriteRenderer>().color);
		Assert.True(Game.Find("Block 1").activeInHierarchy && !b3.activeInHierarchy);
		// Block 3 stays hidden while the camera's right edge is left of x 7 and shows once it
		// reaches 7; the loop gives up after 120 steps.
		for (int i = 0; i < 120 && !b3.activeInHierarchy; i++)
		{
			Assert.True(Edge() < 7);
			Engine.Step();
		}
		Assert.True(Edge() >= 7 && b3.activeInHierarchy);
	}

	static float Edge() { return Camera.main.ViewportToWorldPoint(Vector3.right).x; }
}
