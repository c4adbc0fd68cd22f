// The start: runs the game from scene 0 (or a named debug scene) on the stand-in engine and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

public class Program
{
	static int loadsSeen;

	static void Main(string[] args)
	{
		// The device's prefs and the server's store, kept between starts in the current directory.
		Engine.PrefsFile = "playerprefs.json";
		ServiceAPI.storeFile = "app42store.json";
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
			if (!Run(line)) break;
		// As Unity does when the application quits.
		PlayerPrefs.Save();
	}

	// Installs the scenes, loads scene 0 (or builds the debug scene named), runs a second and prints.
	public static void Start(string scene)
	{
		Scenes.Install();
		loadsSeen = 0;
		if (scene != null) Application.LoadLevel(scene);
		else Application.LoadLevel(0);
		Engine.Wait(1);
		Print();
	}

	// One command; false once the program should end.
	public static bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		string rest = string.Join(" ", w.Skip(1));
		float num;
		try
		{
			switch (w[0])
			{
			case "quit":
				return false;
			case "wait":
				Engine.Wait(F(w[1]));
				break;
			case "key":
			{
				int frames = w.Length > 2 ? Math.Max(1, (int)Math.Round(F(w[2]) * 60)) : 1;
				Engine.Press(Enum.Parse<KeyCode>(w[1], true), frames);
				for (int i = 0; i < frames; i++) Engine.Step();
				break;
			}
			case "click":
				string key = Number(rest, out num);
				Engine.Click(key, float.IsNaN(num) ? 1 : (int)num);
				break;
			case "slide":
				Engine.Slide(int.Parse(w[1]), F(w[2]));
				break;
			case "touch":
				Touch(Find(rest));
				break;
			case "hit":
			{
				// hit NAME [SPEED] [by OTHER]: OTHER (the player by default) meets NAME.
				int by = rest.LastIndexOf(" by ");
				if (by < 0 && !GameManager.instance) throw new InvalidOperationException("no player in this scene");
				GameObject other = by < 0 ? GameManager.instance.player.gameObject : Find(rest.Substring(by + 4));
				string name = by < 0 ? rest : rest.Substring(0, by);
				if (!Objects().Any(o => o.name == name)) name = Number(name, out num); else num = float.NaN;
				Hit(Find(name), other, float.IsNaN(num) ? 2 : num);
				break;
			}
			case "push":
				Find(string.Join(" ", w.Skip(1).Take(w.Length - 3))).GetComponent<Rigidbody2D>().velocity = new Vector2(F(w[w.Length - 2]), F(w[w.Length - 1]));
				break;
			case "create-achievements":
				AchievementCreator.CreateAchievements();
				Engine.Wait(135);
				break;
			default:
				Console.WriteLine("commands: wait S | key NAME [S] | click KEY [N] | slide N VALUE | touch NAME | hit NAME [SPEED] [by NAME] | push NAME VX VY | create-achievements | quit");
				return true;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
		Engine.Step();
		if (w[0] == "click" && !Engine.Clicked) Console.WriteLine("error: no button " + rest + " drawn");
		Print();
		return !Engine.Quitting;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Splits a trailing number off a name ("Killer Platform 3"); NaN when there is none.
	static string Number(string s, out float num)
	{
		int i = s.LastIndexOf(' ');
		if (i > 0 && float.TryParse(s.Substring(i + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return s.Substring(0, i);
		num = float.NaN;
		return s;
	}

	// The live scene objects, active or not.
	public static IEnumerable<GameObject> Objects()
	{
		return Engine.SceneObjects();
	}

	// The object named so, an active one first.
	public static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Objects())
			if (go.name.Trim() == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy)) found = go;
		if (found == null) throw new ArgumentException("nothing named " + name);
		return found;
	}

	// Presses and releases the touch text with the mouse, seen through the camera of a live touch text script.
	static void Touch(GameObject text)
	{
		Camera cam = null;
		foreach (GameObject go in Objects())
			foreach (TouchTextScript t in go.GetComponents<TouchTextScript>())
				if (go.activeInHierarchy && t.enabled && t.textCam && t.textCam.enabled) cam = t.textCam;
		if (cam == null) throw new InvalidOperationException("no touch text script is listening");
		Engine.Touch(cam.WorldToScreenPoint(text.transform.position));
		Engine.Step();
	}

	// As the physics engine reports a meeting: triggers when NAME's collider is one, else collisions both ways;
	// none when a collider is off or an object inactive.
	static void Hit(GameObject target, GameObject other, float speed)
	{
		Collider2D tc = target.GetComponent<Collider2D>();
		Collider2D oc = other.GetComponent<Collider2D>();
		foreach (GameObject go in new[] { target, other })
			if (!go.activeInHierarchy || go.GetComponent<Collider2D>() && !go.GetComponent<Collider2D>().enabled)
				throw new InvalidOperationException("no contact: " + go.name.Trim() + (go.activeInHierarchy ? "'s collider is off" : " is inactive"));
		if (tc && tc.isTrigger)
		{
			target.SendMessage("OnTriggerEnter2D", oc);
			other.SendMessage("OnTriggerEnter2D", tc);
		}
		else
		{
			target.SendMessage("OnCollisionEnter2D", new Collision2D(other, new Vector2(speed, 0)));
			other.SendMessage("OnCollisionEnter2D", new Collision2D(target, new Vector2(-speed, 0)));
		}
	}

	public static void Print()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName + "  state: " + GameStateManager.state);
		Console.WriteLine("texts: " + string.Join("  ", Objects().Where(o => o.activeInHierarchy && o.GetComponent<TextSpriteData>()).Select(o => "\"" + o.name.TrimEnd() + "\"")));
		if (GameManager.instance)
		{
			Vector2 v = GameManager.instance.player.GetComponent<Rigidbody2D>().velocity;
			Console.WriteLine("player: velocity " + v.x.ToString("0.00", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.00", CultureInfo.InvariantCulture) + "  lives " + GameManager.instance.lives);
		}
		Console.WriteLine("drawn: " + string.Join(" | ", Engine.Drawn).Replace("\n", "\\n"));
		if (Scenes.Loads != loadsSeen) PrintNames();
	}

	// The names that commands can use (hidden ones marked), printed after a scene load.
	public static void PrintNames()
	{
		loadsSeen = Scenes.Loads;
		IEnumerable<string> names = Scenes.Made.Where(g => g).Select(g => g.activeInHierarchy ? g.name : g.name + " (hidden)");
		Console.WriteLine("names: " + string.Join(", ", names.Distinct()));
	}
}
