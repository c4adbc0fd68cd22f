/*
 * Runs one play session from a single persistent object. It holds lives, score and best score,
 * builds the HUD text sprites and loads the start level named in PlayerPrefs. On each gameplay
 * level load, OnLevelWasLoaded resets the player, clouds, hills and pooled score sprites, then
 * restarts the repeating cloud and hill spawns. HandleLevel decides what follows a level: a
 * completed level advances or ends a section, and a failed one costs a life and either reloads the
 * level or ends the game by adding a hi-score or game-over menu component. PauseGame and
 * UnPauseGame share cachedState, so the state from before the pause is put back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first GameManager to wake; menus reach the manager through it, and later copies
	/// destroy their GameObject in Awake.
	/// </summary>
	public static GameManager	instance;
	public GlobalVars globalVars;
	
	/// <summary>
	/// Caps the lives that DoBalloonCount can award, and sets the width of the initial lives text.
	/// </summary>
	public const int MAX_LIVES = 10;
	
	[HideInInspector]
	public bool	levelWasCompleted;
	[HideInInspector]
	public float sfxVolume;
	[HideInInspector]
	public int lives = 3;
	[HideInInspector]
	public int balloonCount;
	[HideInInspector]
	public string levelCompleteAchievementLevelName;
	
	// inspector
	public Transform	player;
	public Transform	sky;
	public Camera mainCam;
	public static CameraScript mainCameraScript;
	
	public Transform	playerKiller;
	
	// private
	private int hillIndex = 3;
	private int cloudIndex;
	/// <summary>
	/// Balloons needed for the next life; it grows by 5 after each award, so 15, then 20, then 25.
	/// </summary>
	private int maxBalloons = 15;
	
	private PlayerScript playerScript;
	
	private GameObject scoreText;
	private GameObject levelText;
	private GameObject hiScoreText;
	private GameObject livesText;
	
	/// <summary>
	/// Offsets added to score wherever the total is shown or compared with bestScore; nothing in
	/// this class assigns them.
	/// </summary>
	public static double	BeginnerScoreToAdd;
	public static double	IntermediateScoreToAdd;
	private double	score;
	private double	bestScore;
	/// <summary>
	/// Score put back when a life is lost, so points from a failed attempt are dropped; it is
	/// updated only when a level is completed.
	/// </summary>
	private double scoreAtLevelStart;
	/// <summary>
	/// Best score as loaded in Start; at game over the hi-score menu is shown only if bestScore
	/// beats it.
	/// </summary>
	private double hiScoreAtStart;
	
	public static string	userFirstName = string.Empty;
	public static List<object>			friends;	// list of FriendData objects of friends who also play pobble
	
	public static Dictionary<string,string> profile;
	
	public static Texture	userTexture; // texture of user's facebook profile pic
	
	public static string userName{
		get{
			if( FB.IsLoggedIn ){
				return profile["name"];
			}
			return "Guest";
		}
	}
	public static string userID;
	
	//debug
	public static bool	initialLoad = true;
	private static bool touchSkipped;
	
	[HideInInspector]
	public static string	lastLevelName = string.Empty;
	/// <summary>
	/// State saved by PauseGame and put back by UnPauseGame.
	/// </summary>
	private GameStateManager.GameStates cachedState;
	
	[HideInInspector]
	public static int adCount = 1;
	
	static Dictionary<string,int>	achievementCounts;
	static Dictionary<string,int>	achievementTargets;
	
	void Awake () {
		// Make sure only 1 exists
		if( instance == null ){
			instance = this;
		}else if (instance != this) {
			Destroy(gameObject);
		}
		
		// set the playerkiller position
		playerKiller.position = instance.mainCam.ViewportToWorldPoint( new Vector3(-0.08f,0,10) );
		// The line above places the killer just left of the viewport (x -0.08) at depth 10; hiding
		// its sprite keeps it out of view.
		playerKiller.GetComponent<SpriteRenderer>().enabled = false;
		
		playerScript = player.GetComponent<PlayerScript>();
	}
	
	void Start() {
		Time.timeScale = 1f;
		GameStateManager.state = GameStateManager.GameStates.Playing;
		
		adCount = 1;
		
		// The best score is kept in PlayerPrefs as a string and parsed as a double; it defaults to
		// "0".
		bestScore = double.Parse( PlayerPrefs.GetString( "HighScoreAtStart", "0" ) );
		hiScoreAtStart = bestScore;
		mainCameraScript = mainCam.GetComponent<CameraScript>();
		playerScript = player.GetComponent<PlayerScript>();
		scoreText = TextHandler.CreateTextSprite( "SCORE 0       ", mainCam.ViewportToWorldPoint( new Vector3(0.01f,0.91f,20) ), new Vector3(0.5f, 1, 1), mainCam.transform, TextAlignment.Left );
		hiScoreText = TextHandler.CreateTextSprite( "HI-SCORE 0       ", mainCam.ViewportToWorldPoint( new Vector3(0.5f,0.91f,20) ), new Vector3(0.5f, 1, 1), mainCam.transform, TextAlignment.Center );
		levelText = TextHandler.CreateTextSprite( "LEVEL 01", mainCam.ViewportToWorldPoint( new Vector3(0.99f,0.91f,20) ), new Vector3(0.5f, 1, 1), mainCam.transform, TextAlignment.Right );
		// The lives text starts as MAX_LIVES (10) spaces, at half the height of the other HUD
		// texts.
		livesText = TextHandler.CreateTextSprite( string.Empty.PadRight(GameManager.MAX_LIVES), mainCam.ViewportToWorldPoint( new Vector3(0.01f,0.85f,20) ), new Vector3(0.5f, 0.5f, 1), mainCam.transform, TextAlignment.Left );
		SetSFXVolume();
		
		// The camera starts at an orthographic size of almost zero, with zoomingOut set on its
		// CameraScript; the same flag is set again on each level load and at game over.
		mainCam.orthographicSize = 0.0001f;
		mainCameraScript.zoomingOut = true;
		// Loading this scene leads to OnLevelWasLoaded, where the per-level setup happens.
		Application.LoadLevel( PlayerPrefs.GetString( "StartLevel", "Level 01" ) );
	}
	
	void Update() {
		// I've added the right arrow here as a debug thing to skip a level
		if( GameStateManager.state == GameStateManager.GameStates.Playing )
		{
			// The right arrow marks the level complete and calls HandleLevel, which moves on to
			// the next level.
			if( Input.GetKeyDown( KeyCode.RightArrow ) )
			{
				touchSkipped = true;
				levelWasCompleted = true;
				HandleLevel();
			}
			
			// GetKey is true on every frame the key is held, but PauseGame sets the state to
			// Paused, so the check above stops any further calls.
			if( Input.GetKey( KeyCode.Escape ) && !playerScript.dead )
				PauseGame( true );
		}
	}
	
	// always called after Awake, Start and OnEnable
	void OnLevelWasLoaded( int level ){
		// menu levels have index 0 through 3
		if( level < 4 )
			return;
		
		levelCompleteAchievementLevelName = string.Empty;
		
		// we dont want to assign things here when the section complete happens
		if( Application.loadedLevelName == "SectionComplete" )
			return;

		mainCam.enabled = true;

		mainCam.transform.position = new Vector3(0,0,-10);
		cloudIndex = 0;
		levelWasCompleted = false;
		
		// ResetClouds and ResetHills cancel their repeating invokes before the new ones below are
		// started, so spawns don't stack up across reloads.
		ResetPlayer();
		ResetClouds();
		ResetHills();
		DeactivateAllPools();
		
		// Clouds spawn every 3 s and hills every 4.6 s, the first after 0.05 s; both return early
		// while the state is not Playing.
		InvokeRepeating( "SpawnCloud", 0.05f, 3 );
		InvokeRepeating( "SpawnHill", 0.05f, 4.6f );
		
		TextHandler.UpdateText( levelText, Application.loadedLevelName.ToUpper() );
		DisplayLives();
		TextHandler.UpdateText( scoreText, "SCORE " + ( score + BeginnerScoreToAdd + IntermediateScoreToAdd ).ToString() );
		TextHandler.UpdateText( hiScoreText, "HI-SCORE " + (bestScore).ToString() );
		
		mainCameraScript.zoomingOut = true;
		
		AdMobHandler.HideBanner( true );
		
		// Counts gameplay level loads since Start set it to 1.
		adCount++;
	}
	
	public void DisplayLives()
	{
		// One 'a' per life, for example 3 lives gives "aaa"; 0 lives gives an empty string.
		TextHandler.UpdateText( livesText, string.Empty.PadLeft( lives, 'a' ) );
	}
	
	void SpawnCloud()
	{
		if( GameStateManager.state != GameStateManager.GameStates.Playing )
			return;
		
		// cloudIndex cycles through the pool, so a cloud still in view can be taken again and
		// moved back to x 5.3.
		Transform	cloudTransform = globalVars.clouds[ cloudIndex ];
		cloudTransform.gameObject.SetActive( true );
		
		cloudTransform.localPosition = new Vector3( 5.3f, Random.Range( -1.4f, 1.4f ), 10 );

		// Wraps to the start; with 4 clouds the order is 0, 1, 2, 3, 0.
		if( ++cloudIndex == globalVars.clouds.Length )
			cloudIndex = 0;
	}
	
	void SpawnHill()
	{
		if( GameStateManager.state != GameStateManager.GameStates.Playing )
			return;
		
		// Hills always appear at y -2.7; the first spawn after ResetHills uses index 2.
		Transform	hillTransform = globalVars.hills[ hillIndex ];
		hillTransform.gameObject.SetActive( true );
		
		hillTransform.localPosition = new Vector3( 5.3f, -2.7f, 10 );

		if( ++hillIndex == globalVars.hills.Length )
			hillIndex = 0;
	}
	
	public void PauseGame( bool showPauseMenu = false )
	{
		cachedState = GameStateManager.state;
		GameStateManager.state = GameStateManager.GameStates.Paused;
		
		AdMobHandler.HideBanner( false );
		AdMobHandler.RefreshAd();
		
		// A kinematic body ignores forces, which freezes the player while paused.
		player.rigidbody2D.isKinematic = true;
		
		// Only the Escape path asks for the pause menu; HandleLevel and DoEndOfSection pause
		// without it and add their own menus.
		if( showPauseMenu )
			gameObject.AddComponent<GamePausedMenu>();
	}
	
	public void UnPauseGame()
	{
		AdMobHandler.HideBanner( true );
		player.rigidbody2D.isKinematic = false;
		
		Time.timeScale = 1;
		GameStateManager.state = cachedState;
	}
	
	void SaveScoreToPlayerPrefs()
	{
		// The StartLevel value picks which difficulty key gets the best score; any other value
		// stores nothing, but Save is still called.
		string	difficulty = PlayerPrefs.GetString( "StartLevel", "Level 01" );

		switch( difficulty )
		{
		case "Level 01":
			PlayerPrefs.SetString( "BeginnerHiScore", bestScore.ToString() );
			break;
		case "Level 11":
			PlayerPrefs.SetString( "IntermediateHiScore", bestScore.ToString() );
			break;
		case "Level 21":
			PlayerPrefs.SetString( "AdvancedHiScore", bestScore.ToString() );
			break;
		}
		PlayerPrefs.Save();
	}
	
	public void HandleLevel()
	{
		// The best score is saved at the end of every level, whether it was completed or failed.
		SaveScoreToPlayerPrefs();
		
		if( levelWasCompleted )
		{
			scoreAtLevelStart = score;
			
			// The last two characters of the scene name give the level number, for example "Level
			// 07" gives 7 and levelNames index 6; a non-numeric suffix makes int.Parse throw.
			int	levelNumber = int.Parse( Application.loadedLevelName.Substring( Application.loadedLevelName.Length - 2 ) );
			AchievementManager.UnlockAchievement( "Level " + AchievementCreator.levelNames[ levelNumber - 1 ] + " Completed" );
			
			if( Application.loadedLevelName == "Level 14" )
				BonusLives.AddBonusLives();
			
			if( ( Application.loadedLevelName == "Level 10" )
			   || ( Application.loadedLevelName == "Level 20" )
			   || ( Application.loadedLevelName == "Level 30" ) )
				DoEndOfSection();
			else	
			{
				// Loads the next build index, or index 3 once that runs past the last scene.
				int	levelToLoad = Application.loadedLevel + 1;
				if( levelToLoad > Application.levelCount - 1 )
					levelToLoad = 3;
				
				Application.LoadLevel( levelToLoad );
			}
		}
		else
		{
			// For example, 3 lives become 2, so the same scene reloads with the score reset; 1
			// life becomes 0, which ends the game.
			lives--;
			
			if( lives > 0 )
			{	
				score = scoreAtLevelStart;
				Application.LoadLevel( Application.loadedLevel );
			}
			else
			{
				// No reload follows, so the lives text is updated here; with 0 lives it goes
				// blank.
				TextHandler.UpdateText( livesText, string.Empty.PadLeft( lives, 'a' ) );
				
				mainCameraScript.zoomingOut = true;
				
				PauseGame();

				// The hi-score path needs a positive best score that beats the one loaded at
				// Start. It stores that score as the new start value and under the difficulty key,
				// and sends it with the level name through App42Helper.SaveScore.
				if(( bestScore > 0 ) && ( bestScore > hiScoreAtStart ))
				{
					PlayerPrefs.SetString( "HighScoreAtStart", bestScore.ToString() );
					SaveScoreToPlayerPrefs();
					
					App42Helper.SaveScore( Application.loadedLevelName, bestScore );
					
					gameObject.AddComponent<HiScoreMenu>();
					
					// The HUD score texts are hidden while the hi-score menu is up.
					hiScoreText.SetActive( false );
					scoreText.SetActive( false );
				}
				else
				{
					gameObject.AddComponent<GameOverMenu>();
				}
			}
		}
	}
	
	void DoEndOfSection()
	{
		// due to the pools, we need to have a delay between finishing the level and loading the next, so that each rigidbody in the scene has a chance to deactivate
		// otherwise items are found by GameObject.Find to still be active
		instance.PauseGame();
		// Levels 10 and 20 add the section-complete component; Level 30 deactivates this manager
		// and loads GameComplete.
		switch( Application.loadedLevelName )
		{
		case "Level 10":
		case "Level 20":
			gameObject.AddComponent<SectionCompleteScript>();
			break;
		case "Level 30":
			instance.gameObject.SetActive( false );
			Application.LoadLevel("GameComplete");
			break;
		}
	}
	
	void ResetPlayer()
	{
		// The body stays kinematic while it is moved, and physics is turned back on at the end.
		player.rigidbody2D.isKinematic = true;
		player.position = new Vector3( 0f, -0.4259768f, 10 );
		player.rigidbody2D.angularDrag = 7;
		playerScript.dead = false;
		player.transform.rotation = Quaternion.identity;
		
		playerScript.weight.rigidbody2D.isKinematic = true;
		playerScript.weight.localPosition = new Vector3(0.003540628f,-0.6314662f,0);
		
		foreach( Collider2D col2D in player.GetComponents<Collider2D>() )
			col2D.enabled = true;

		player.rigidbody2D.isKinematic = false;
		playerScript.weight.rigidbody2D.isKinematic = false;
	}
	
	void ResetClouds()
	{
		CancelInvoke( "SpawnCloud" );
		
		foreach( Transform cloudTransform in globalVars.clouds )
		{
			// Clouds are parked at y 7.4 and deactivated until SpawnCloud takes them.
			cloudTransform.localPosition = new Vector3( 0, 7.4f, 10 );
			cloudTransform.gameObject.SetActive( false );
		}
		
		cloudIndex = 0;
	}
	
	void ResetHills()
	{
		CancelInvoke( "SpawnHill" );
		
		foreach( Transform	hillTransform in globalVars.hills )
		{
			hillTransform.localPosition = new Vector3( 0, 7.4f, 10 );
			hillTransform.gameObject.SetActive( false );
		}
		
		// Hills 0 and 1 are placed as starting scenery, so spawning carries on from index 2.
		hillIndex = 2;
		globalVars.hills[ 0 ].position = new Vector3( -8.483847f, -2.7f, 10 );
		globalVars.hills[ 1 ].position = new Vector3( -1.386842f, -2.7f, 10 );
		
		globalVars.hills[ 0 ].gameObject.SetActive( true );
		globalVars.hills[ 1 ].gameObject.SetActive( true );
	}
	
	public void DoBalloonCount()
	{
		// At MAX_LIVES, balloons are not counted.
		if( lives >= GameManager.MAX_LIVES )
			return;

		balloonCount++;
		// For example, the 15th balloon gives a life, and the next life needs 20 more.
		if( balloonCount == maxBalloons )
		{
			maxBalloons += 5;
			balloonCount = 0;
			globalVars.heart.GetComponent<HeartScript>().Reset();
			lives++;
			DisplayLives();
		}
	}
	
	public void DoScore( Vector2 position, int scoreToAdd, bool createSprite = true )
	{
		// Nothing scores once the player is dead.
		if( playerScript.dead )
			return;
		
		Transform	scoreTransform = null;
		
		// Only the listed values are accepted; any other value logs a message and returns without
		// changing the score. -10000 shows a Perfect sprite but adds no points, because of the
		// check below.
		switch( scoreToAdd )
		{
			case 50:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score50s, position );
				break;
			case 100:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score100s, position );
				break;
			case 250:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score250s, position );
				break;
			case 500:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score500s, position );
				break;
			case 1000:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score1000s, position );
				break;
			case 2500:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score2500s, position );
				break;
			case 5000:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.score5000s, position );
				break;
			case -10000:
				if( createSprite )
					scoreTransform = ActivatePoolItem( globalVars.Perfects, position );
				break;
			default:
				Debug.Log("GlobalVars->CreateScoreSprite() Unknown score.");
				return;
		}
		
		if( scoreToAdd > -10000 ){
			score += scoreToAdd;
			// bestScore tracks the shown total, offsets included.
			if( score + BeginnerScoreToAdd + IntermediateScoreToAdd > bestScore )
				bestScore = score + BeginnerScoreToAdd + IntermediateScoreToAdd;
		}
		
		// scoreTransform is null when createSprite is false or every pool item is already active.
		if( scoreTransform )
			scoreTransform.rigidbody2D.velocity = new Vector2( 1.5f, 4 );
		
		TextHandler.UpdateText( scoreText, "SCORE " + ( score + BeginnerScoreToAdd + IntermediateScoreToAdd ).ToString() );
		TextHandler.UpdateText( hiScoreText, "HI-SCORE " + (bestScore).ToString() );
	}
	
	Transform	ActivatePoolItem( Transform[] scores, Vector2 position )
	{
		// The first inactive item is reused; Deactivate(2f) on AutoDeactivateScript makes it
		// available again. The method returns null when all items are in use.
		for( int i = 0; i < scores.Length; i++ )
		{
			if( !scores[ i ].gameObject.activeSelf )
			{
				scores[ i ].position = position;
				scores[ i ].gameObject.SetActive( true );
				scores[ i ].GetComponent<AutoDeactivateScript>().Deactivate( 2f );
				if( scores[ i ].GetComponent<AudioSource>() )
					scores[ i ].GetComponent<AudioSource>().Play();
				
				return scores[ i ];
			}
		}
		return null;
	}
	
	void DeactivateAllPools()
	{
		// Explosions are stopped and cleared, then every score sprite pool is deactivated.
		ResetExplosions();
		DeactivatePoolItems( globalVars.score50s );
		DeactivatePoolItems( globalVars.score100s );
		DeactivatePoolItems( globalVars.score250s );
		DeactivatePoolItems( globalVars.score500s );
		DeactivatePoolItems( globalVars.score1000s );
		DeactivatePoolItems( globalVars.score2500s );
		DeactivatePoolItems( globalVars.score5000s );
		
		DeactivatePoolItems( globalVars.Perfects );
	}
	
	void ResetExplosions()
	{
		foreach( Transform ex in globalVars.explosionParticles )
		{
			ex.GetComponent<ParticleSystem>().Stop();
			ex.GetComponent<ParticleSystem>().Clear(); // removes any particles still falling, rather than having them fall through the section complete platform for eg.
		}
	}
	
	void SetSFXVolume()
	{
		// The volume defaults to 0.5 and is applied to the explosion, Perfect, gem and heart audio
		// sources, once from Start.
		sfxVolume = PlayerPrefs.GetFloat( "SFXVolume", 0.5f );
		foreach( Transform ex in globalVars.explosionParticles )
		{
			ex.GetComponent<AudioSource>().volume = sfxVolume;
		}
		foreach( Transform perfect in globalVars.Perfects )
		{
			perfect.GetComponent<AudioSource>().volume = sfxVolume;
		}
		foreach( Transform gem in globalVars.gemParticles )
		{
			gem.GetComponent<AudioSource>().volume = sfxVolume;
		}

		globalVars.heart.GetComponent<AudioSource>().volume = sfxVolume;
	}
	
	void DeactivatePoolItems( Transform[] pool )
	{
		foreach( Transform	t in pool )
			t.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Static, so menus can call it without a reference; it destroys the persistent manager if
	/// there is one.
	/// </summary>
	public static void GotoMainMenu()
	{
		Application.LoadLevel( "MainMenu" );
		if(instance){
			Destroy(instance.transform.gameObject);
		}
	}
	
	/// <summary>
	/// Reloads InitialisationScene and destroys this manager.
	/// </summary>
	public void Restart()
	{
		Application.LoadLevel( "InitialisationScene" );
		Destroy( transform.gameObject );
	}
	
	/// <summary>
	/// Each call creates a new text sprite showing the current best score.
	/// </summary>
	public Transform GetHiScoreText(){
		return TextHandler.CreateTextSprite( "NEW HI-SCORE " + bestScore.ToString(), null, TextAlignment.Center ).transform;
	}
	
	public double GetHiScore(){
		return bestScore;
	}
}
