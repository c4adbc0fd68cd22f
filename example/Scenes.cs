// The host's scenes: the build list and each scene's objects, made in code with blank placeholders for art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// The objects made here (the names line lists them) and the number of scenes built.
	public static readonly List<GameObject> Made = new List<GameObject>();
	public static int Loads;

	public static void Install()
	{
		Engine.Scenes.Clear();
		Engine.Scenes.AddRange(new[] { "AdManager", "MainMenu", "SectionSelect", "InitialisationScene" });
		// ToString("00") pads to two digits, so i = 7 gives Level 07. The levels take indices 4 to
		// 33 after the four scenes above, and Build reads the number back from the name.
		for (int i = 1; i <= 30; i++) Engine.Scenes.Add("Level " + i.ToString("00"));
		Engine.Scenes.Add("SectionComplete");
		Engine.Scenes.Add("GameComplete");
		// Engine calls Build with a scene's name to make that scene's objects. Debug names that
		// are not in this list can still be built by name.
		Engine.BuildScene = Build;
		Made.Clear();
		// Zeroing Loads together with Program.Start's loadsSeen means the first build makes them
		// differ, so the first Print lists the names.
		Loads = 0;
		// Prefabs are registered before any scene is built, because Block, Initialisation and
		// Level read them through Asset.
		Prefab("BonusLivesPrefab", typeof(SpriteRenderer), typeof(BonusLives));
		Prefab("HitParticle", typeof(ParticleSystem));
		Prefab("FireWork 1", typeof(ParticleSystem), typeof(AudioSource));
		Prefab("FireWork 2", typeof(ParticleSystem), typeof(AudioSource));
		Prefab("ObjectActivator", typeof(ObjectActivatorScript));
	}

	// A prefab asset kept in Engine.Assets under its name.
	static void Prefab(string name, params Type[] types)
	{
		GameObject go = Engine.Prefab(name);
		foreach (Type t in types) go.AddComponent(t);
		Engine.Assets[name] = go;
	}

	/// <summary>
	/// Casts the stored asset back to GameObject; only names registered by Prefab are looked up
	/// here.
	/// </summary>
	static Transform Asset(string name) { return ((GameObject)Engine.Assets[name]).transform; }

	static GameObject Make(string name, Transform parent, float x, float y, params Type[] types)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x and y are world coordinates, not offsets
		// from the parent.
		if (parent) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		foreach (Type t in types) go.AddComponent(t);
		// Listed in Made so that the names line shows it after the next build.
		Made.Add(go);
		return go;
	}

	// n inactive (or active) copies named "name 1".."name n", not listed in Made.
	static Transform[] Pool(string name, int n, Transform parent, bool active, params Type[] types)
	{
		Transform[] pool = new Transform[n];
		for (int i = 0; i < n; i++)
		{
			// Copies are numbered from 1, so a pool of 4 Clouds gives Cloud 1 to Cloud 4.
			GameObject go = new GameObject(name + " " + (i + 1));
			go.transform.parent = parent;
			foreach (Type t in types) go.AddComponent(t);
			// The active state is set last, after every component has been added.
			go.SetActive(active);
			pool[i] = go.transform;
		}
		return pool;
	}

	// A touch text: letter sprites under a BoxCollider object named by its text, centred on x, y.
	static GameObject Text(string text, Transform parent, float x, float y)
	{
		GameObject go = TextHandler.CreateTextSprite(text, new Vector3(x, y, 0), Vector3.one, parent, TextAlignment.Center);
		// The collider grows 0.32 units for each character and is 0.4 high, so Start (5
		// characters) gets a 1.6 by 0.4 box.
		go.AddComponent<BoxCollider>().size = new Vector3(text.Length * 0.32f, 0.4f, 1);
		Made.Add(go);
		return go;
	}

	static Camera TextCamera(string name)
	{
		GameObject go = Make(name, null, 0, 0, typeof(Camera));
		// The MainCamera tag lets Camera.main find this camera, which Level falls back on for the
		// Next button when no GameManager exists.
		go.tag = "MainCamera";
		// Placed at z -10, behind objects made at z 0; an orthographic size of 5 spans 10 world
		// units from top to bottom.
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.GetComponent<Camera>();
		cam.orthographicSize = 5;
		return cam;
	}

	static GameObject Services()
	{
		// One object carries App42Helper, AchievementManager and PersistObjectScript; the
		// AdManager and TestAch scenes make it.
		return Make("Services", null, 0, 0, typeof(App42Helper), typeof(AchievementManager), typeof(PersistObjectScript));
	}

	static GameObject Block(string name, Transform parent, float x, float y, int score, string tag)
	{
		GameObject go = Make(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BlocksScript));
		// A null tag keeps the default one.
		if (tag != null) go.tag = tag;
		go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("blk_purp_h_64");
		BlocksScript b = go.GetComponent<BlocksScript>();
		b.score = score;
		// Each block gets the given score and the shared HitParticle prefab as its explosion.
		b.explosion = Asset("HitParticle");
		return go;
	}

	public static void Build(string name)
	{
		// Counted on every build, even for a name that matches no case.
		Loads++;
		// Drops entries whose objects were destroyed, which test false, while objects that
		// survived the load stay listed.
		Made.RemoveAll(g => !g);
		switch (name)
		{
		case "AdManager":
			Make("Ad Manager", null, 0, 0, typeof(AdManagerSceneScript));
			Services();
			Make("Music", null, 0, 0, typeof(AudioSource), typeof(MusicTrack), typeof(PersistObjectScript));
			break;
		case "MainMenu":
		{
			Camera cam = TextCamera("Text Camera");
			GameObject menu = Make("Menu", null, 0, 0, typeof(FaceBookSignIn), typeof(MainMenuButtonsScript));
			menu.GetComponent<FaceBookSignIn>().skin = GUIHandler.pobbleSkin;
			menu.GetComponent<MainMenuButtonsScript>().textCam = cam;
			string[] texts = { "Start", "Options", "Hi-Scores", "Achievements", "Instructions", "Credits", "Quit" };
			// Entries stand one unit apart, from y 3 (Start) down to y -3 (Quit), inside the
			// camera's 10-unit view.
			for (int i = 0; i < texts.Length; i++) Text(texts[i], menu.transform, 0, 3 - i);
			break;
		}
		case "SectionSelect":
		{
			SectionSelector s = Make("Section Selector", null, 0, 0, typeof(SectionSelector)).GetComponent<SectionSelector>();
			s.skin = GUIHandler.pobbleSkin;
			s.beginnerThumb = Resources.Load<Texture2D>("Beginner");
			s.intermmediateThumb = Resources.Load<Texture2D>("Intermediate");
			s.advancedThumb = Resources.Load<Texture2D>("Advanced");
			s.thumbLocked = Resources.Load<Texture2D>("Locked");
			break;
		}
		case "InitialisationScene":
			Initialisation();
			break;
		case "GameComplete":
		{
			Camera cam = TextCamera("Text Camera");
			// The buttons script sits on the camera itself, and the empty Menu object parents the
			// title and its one touch text.
			SectionCompleteMenuButtons b = cam.gameObject.AddComponent<SectionCompleteMenuButtons>();
			b.textCam = cam;
			b.mainMenu = Make("Menu", null, 0, 0).transform;
			// The title is a plain text sprite with no collider and is not put in Made, so only
			// Main Menu can be touched or appears on the names line.
			TextHandler.CreateTextSprite("GAME COMPLETE", new Vector3(0, 2, 0), b.mainMenu, TextAlignment.Center);
			Text("Main Menu", b.mainMenu, 0, -1);
			break;
		}
		// TestAch, FBSignIn, UserTest and TextDemo are not in the build list, so they are reached
		// only by loading them by name.
		case "TestAch":
			Services();
			Make("TestAch", null, 0, 0, typeof(TestAch));
			break;
		case "FBSignIn":
			Make("FBSignIn", null, 0, 0, typeof(FBSignIn));
			break;
		case "UserTest":
			Make("UserTest", null, 0, 0, typeof(Test));
			break;
		case "TextDemo":
		{
			ScriptableObject.CreateInstance<TextHandler>();
			Camera cam = TextCamera("Main Camera");
			cam.gameObject.AddComponent<MainCameraScript>();
			GameObject col = Make("Column", null, 0, 0, typeof(TextColumnPosition), typeof(TextBuilderScript));
			col.GetComponent<TextColumnPosition>().menuCam = cam;
			col.GetComponent<TextColumnPosition>().position = new Vector3(0.5f, 0.7f, 10);
			TextBuilderScript tb = col.GetComponent<TextBuilderScript>();
			tb.text = "TEXT DEMO";
			tb.parent = col.transform;
			tb.aligment = TextAlignment.Center;
			tb.textColour = Color.yellow;
			break;
		}
		default:
			// Level 07 gives Substring(6) = 07, which parses to level 7; any other unmatched name
			// builds nothing.
			if (name.StartsWith("Level ")) Level(int.Parse(name.Substring(6)));
			break;
		}
	}

	// The persistent root "GameManager": manager, pools, camera (with sky, player, killer, clouds, hills and HUD).
	static void Initialisation()
	{
		// One root holds the manager, its global variables and the pools; the camera and the
		// player hang under it.
		GameObject root = Make("GameManager", null, 0, 0, typeof(GameManager), typeof(GlobalVars), typeof(PersistObjectScript));
		GameManager gm = root.GetComponent<GameManager>();
		GlobalVars gv = root.GetComponent<GlobalVars>();
		gm.globalVars = gv;
		GameObject camGo = Make("Main Camera", root.transform, 0, 0, typeof(Camera), typeof(CameraScript));
		camGo.tag = "MainCamera";
		camGo.transform.position = new Vector3(0, 0, -10);
		gm.mainCam = camGo.GetComponent<Camera>();
		// An orthographic size of 2.7 shows 5.4 world units from top to bottom, a tighter view
		// than the menu cameras.
		gm.mainCam.orthographicSize = 2.7f;
		camGo.GetComponent<CameraScript>().skin = GUIHandler.pobbleSkin;
		Transform cam = camGo.transform;
		gm.sky = Make("Sky", cam, 0, 0, typeof(SpriteRenderer)).transform;
		GameObject killer = Make("Player Killer", cam, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D));
		killer.tag = "KillerPlatform";
		// As a trigger, it receives OnTriggerEnter2D rather than collisions from Program's hit
		// command.
		killer.GetComponent<BoxCollider2D>().isTrigger = true;
		gm.playerKiller = killer.transform;
		GameObject player = Make("Player", cam, 0, -0.43f, typeof(PlayerScript), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(SpriteRenderer));
		player.tag = "Player";
		PlayerScript ps = player.GetComponent<PlayerScript>();
		// Blink and Eye share the player's y of -0.43 and the Weight sits below at -1.06; these
		// are world positions, because Make sets them after parenting.
		ps.blink = Make("Blink", player.transform, 0, -0.43f, typeof(SpriteRenderer)).transform;
		ps.eye = Make("Eye", player.transform, 0, -0.43f, typeof(SpriteRenderer)).transform;
		ps.weight = Make("Weight", player.transform, 0, -1.06f, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D)).transform;
		ps.hitParticlePrefab = Asset("HitParticle");
		ps.deathSoundClip = Resources.Load<AudioClip>("death");
		ps.miniDeathClip = new[] { Resources.Load<AudioClip>("mini_death_1"), Resources.Load<AudioClip>("mini_death_2") };
		gm.player = player.transform;
		// Clouds and hills start inactive under the camera, while the explosion and gem particle
		// pools start active under the root.
		gv.clouds = Pool("Cloud", 4, cam, false, typeof(SpriteRenderer));
		gv.hills = Pool("Hill", 4, cam, false, typeof(SpriteRenderer));
		gv.explosionParticles = Pool("Explosion", 3, root.transform, true, typeof(ParticleSystem), typeof(AudioSource));
		gv.gemParticles = Pool("Gem Particles", 2, root.transform, true, typeof(ParticleSystem), typeof(AudioSource));
		// All eight score pools share this component list, and each holds three inactive copies.
		Type[] score = { typeof(SpriteRenderer), typeof(AutoDeactivateScript), typeof(Rigidbody2D), typeof(AudioSource) };
		gv.score50s = Pool("Score 50", 3, root.transform, false, score);
		gv.score100s = Pool("Score 100", 3, root.transform, false, score);
		gv.score250s = Pool("Score 250", 3, root.transform, false, score);
		gv.score500s = Pool("Score 500", 3, root.transform, false, score);
		gv.score1000s = Pool("Score 1000", 3, root.transform, false, score);
		gv.score2500s = Pool("Score 2500", 3, root.transform, false, score);
		gv.score5000s = Pool("Score 5000", 3, root.transform, false, score);
		gv.Perfects = Pool("Perfect", 3, root.transform, false, score);
		gv.heart = Make("Heart", cam, 0, 0, typeof(SpriteRenderer), typeof(HeartScript), typeof(AudioSource)).transform;
		gv.fireWorkPrefabs = new[] { Asset("FireWork 1"), Asset("FireWork 2") };
	}

	// The same small layout in every level; later blocks stay hidden until the camera reaches their activators.
	static void Level(int n)
	{
		GameObject blocks = Make("Blocks", null, 0, 0, typeof(BlockAppearanceScript));
		BlockAppearanceScript look = blocks.GetComponent<BlockAppearanceScript>();
		// Colours cycle every four levels: level 5 gives 1 and level 8 gives 0.
		look.blockColour = (BlockAppearanceScript.BlockColours)(n % 4);
		look.objectActivatorPrefab = Asset("ObjectActivator");
		// Tints deepen with the level number: level 15 gives halfway from white to blue, and level
		// 30 gives full blue.
		look.skyTint = Color.Lerp(Color.white, Color.blue, n / 30f);
		look.cloudsTint = Color.Lerp(Color.white, Color.gray, n / 30f);
		Block("Block 1", blocks.transform, 2, -1, 50, null);
		Block("Block 2_face", blocks.transform, 4.5f, -1, 100, null);
		Block("Block 3", blocks.transform, 7, -1, 50, null);
		Make("Balloon", null, 3, 1, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(BalloonScript));
		// Anchor and Gem are blocks at the root with their own tags and scores, outside the Blocks
		// group.
		Block("Anchor", null, 3, -1.5f, 250, "BalloonAnchor");
		Block("Gem", null, 5, 0, 2500, "Gem");
		Block("Killer Platform", null, 8, -2, 0, "KillerPlatform");
		// A second killer, a trigger with no sprite, so Hit sends it trigger messages while the
		// Killer Platform block gets collisions.
		GameObject trigger = Make("Killer Trigger", null, 9, -2.6f, typeof(BoxCollider2D));
		trigger.tag = "KillerPlatform";
		trigger.GetComponent<BoxCollider2D>().isTrigger = true;
		Make("Bottom Wall", null, 0, -2.7f, typeof(SpriteRenderer), typeof(BottomWall));
		Make("Boundary Marker", null, 10, 0, typeof(BoundaryMarkerScript));
		GameObject next = Text("Next", null, 3, 1.8f);
		// The Next button sees through the GameManager's camera when the Initialisation root
		// exists, and through Camera.main otherwise.
		next.AddComponent<LevelCompleteButtonScript>().textCam = GameManager.instance ? GameManager.instance.mainCam : Camera.main;
	}
}
