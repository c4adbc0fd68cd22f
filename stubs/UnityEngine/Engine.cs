// Stand-in for Unity's engine API (UnityEngine): the frame loop, level loading, time, input and screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

// The host's side of the stand-in: what Unity's player would do. Not part of Unity's API.
public static class Engine {
	public static List<string> Scenes = new List<string>();
	public static Action<string> BuildScene;
	public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
	public static bool Quitting;
	public static IList<string> Drawn { get { return GUIHost.Drawn; } }
	// The file PlayerPrefs keeps, read when named; none (as after Reset) keeps them in memory only.
	public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Read(value); } }

	internal class Call { public MonoBehaviour mb; public string name; public float due, rate; public bool dead; }
	internal static List<GameObject> all = new List<GameObject>();
	internal static List<Object> doomed = new List<Object>();
	internal static List<Call> invokes = new List<Call>();
	internal static List<Coroutine> routines = new List<Coroutine>();
	internal static int frame;
	internal static string load;
	static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
	static int building, mouseFrames;
	static Dictionary<KeyCode, int> holds = new Dictionary<KeyCode, int>();
	static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	// Every GameObject in the scene (not prefab assets, not destroyed), in creation order.
	public static List<GameObject> SceneObjects() { return all.Where(g => !g.destroyed && !g.transform.root.go.prefab).ToList(); }

	// A GameObject kept out of the scene as an asset; what is added or parented under it is part of it.
	public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

	// Runs make with Awake/OnEnable of the components it adds held back until it returns, so
	// fields set after AddComponent are there when they wake.
	public static void Build(Action make) {
		building++;
		try { make(); }
		finally {
			if (--building == 0) {
				var l = deferred.ToArray(); deferred.Clear();
				foreach (var mb in l) mb.held = false;
				foreach (var mb in l) mb.Refresh();
			}
		}
	}
	internal static void Wake(MonoBehaviour mb) {
		if (building > 0) { mb.held = true; deferred.Add(mb); } else mb.Refresh();
	}

	// One frame.
	public static void Step(float seconds = 1 / 60f) {
		frame++;
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		Input.prev = Input.now; Input.now = new HashSet<KeyCode>(holds.Keys);
		foreach (var k in holds.Keys.ToArray()) if (--holds[k] <= 0) holds.Remove(k);
		Input.mouse = mouseFrames > 0;
		if (mouseFrames > 0) mouseFrames--;
		Starts(); Message("FixedUpdate");
		Starts(); Message("Update");
		foreach (var c in invokes.ToArray())
			while (!c.dead && Time.time >= c.due) {
				if (c.mb.destroyed) { c.dead = true; break; }
				if (c.rate > 0) c.due += c.rate; else c.dead = true;
				Send(c.mb, c.name);
			}
		invokes.RemoveAll(c => c.dead);
		foreach (var c in routines.ToArray()) if (!c.done && c.Ready) c.Next();
		routines.RemoveAll(c => c.done);
		Starts();
		// What Update destroyed is gone before the GUI, as before rendering in Unity.
		Destroys();
		// OnGUI runs for the input event (clicks and slides act there), then again as the repaint that Drawn keeps.
		for (int pass = 0; pass < 2; pass++) {
			GUIHost.BeginFrame();
			Message("OnGUI");
			GUIHost.EndFrame();
		}
		Destroys();
		if (load != null) { Load(); Destroys(); }
	}

	// Steps of 1/60 s until that much unscaled time has passed.
	public static void Wait(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60 - 0.001); n > 0; n--) Step(); }

	// Input for the next frames: the key is held that many frames, then GetKeyUp on the one after.
	public static void Press(KeyCode key, int frames = 1) { holds[key] = Math.Max(1, frames); }
	// The mouse button 0 is down at screenPoint on the next frame and released on the one after.
	public static void Touch(Vector2 screenPoint) { Input.mousePosition = screenPoint; mouseFrames = 1; }
	public static void Click(string key, int nth = 1) { GUIHost.Click(key, nth); }
	// Whether a button took the last Click.
	public static bool Clicked { get { return GUIHost.clicked; } }
	public static void Slide(int nth, float value) { GUIHost.Slide(nth, value); }

	// Everything gone (prefabs and kept objects too), time, input, prefs (and their file), assets and scenes cleared.
	public static void Reset() {
		// Ended as at quit: live behaviours get OnDisable and OnDestroy (their event handlers go).
		foreach (var g in all.ToArray()) if (g.transform.p is null) Kill(g);
		all.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear(); deferred.Clear(); holds.Clear();
		building = frame = mouseFrames = 0;
		load = null;
		Time.time = Time.deltaTime = 0; Time.timeScale = 1;
		Input.now.Clear(); Input.prev.Clear(); Input.mouse = false; Input.mousePosition = Vector3.zero;
		Assets.Clear(); Scenes.Clear(); BuildScene = null; Quitting = false;
		Application.loadedLevel = 0; Application.loadedLevelName = "";
		GUIHost.Reset(); PlayerPrefs.Reset(); Random.Reset(); Resources.Reset();
	}

	static List<MonoBehaviour> Live() {
		var l = new List<MonoBehaviour>();
		foreach (var g in all) if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour mb && mb.live) l.Add(mb);
		return l;
	}
	static void Starts() {
		foreach (var mb in Live())
			if (!mb.started && mb.live) {
				mb.started = true;
				if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
			}
	}
	static void Message(string m) { foreach (var mb in Live()) if (mb.started && mb.live) Send(mb, m); }

	static void Destroys() {
		while (doomed.Count > 0) {
			var l = doomed.ToArray(); doomed.Clear();
			foreach (var o in l) Kill(o);
		}
		all.RemoveAll(g => g.destroyed);
	}
	static void Kill(Object o) {
		if (o.destroyed || o is Transform) return;
		if (o is GameObject g) {
			foreach (var k in g.transform.kids.ToArray()) Kill(k.go);
			foreach (var c in g.comps.ToArray()) Kill(c);
			g.transform.p?.kids.Remove(g.transform);
			g.transform.p = null;
			g.destroyed = g.transform.destroyed = true;
			return;
		}
		if (o is MonoBehaviour mb) {
			if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
			if (mb.awoken) Send(mb, "OnDestroy");
			mb.StopAllCoroutines(); mb.CancelInvoke();
		}
		o.destroyed = true;
		(o as Component)?.go.comps.Remove((Component)o);
	}

	// Level load at the end of the frame: roots not kept go, the scene is built, then OnLevelWasLoaded.
	static void Load() {
		string n = load; load = null;
		foreach (var g in SceneObjects()) if (g.transform.p is null && !g.kept) Kill(g);
		all.RemoveAll(g => g.destroyed);
		Application.loadedLevel = Scenes.IndexOf(n);
		Application.loadedLevelName = n;
		Build(() => BuildScene?.Invoke(n));
		foreach (var g in SceneObjects())
			if (g.activeInHierarchy) foreach (var mb in g.GetComponents<MonoBehaviour>()) Send(mb, "OnLevelWasLoaded", Application.loadedLevel);
	}

	// Script messages are found by name, private and inherited ones too.
	internal static MethodInfo Find(Type type, string m) {
		if (methods.TryGetValue((type, m), out var mi)) return mi;
		for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == m && x.GetParameters().Length <= 1);
		return methods[(type, m)] = mi;
	}
	// Exceptions are printed, as Unity's console does, and the frame goes on.
	internal static object Send(object target, string m, object arg = null) {
		var mi = Find(target.GetType(), m);
		if (mi == null) return null;
		try { return mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
		catch (Exception e) { Report(e); return null; }
	}
	internal static void Report(Exception e) {
		if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		string s = e.ToString();
		int i = s.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
		Console.WriteLine(i > 0 ? s.Substring(0, i).TrimEnd() : s);
	}
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static string loadedLevelName { get; internal set; } = "";
	public static int levelCount { get { return Engine.Scenes.Count; } }
	public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
	// Applied at the end of the frame; a name outside the build list is built with index -1.
	public static void LoadLevel(int index) {
		if (index < 0 || index >= levelCount) Console.WriteLine("Level index " + index + " is out of range");
		else Engine.load = Engine.Scenes[index];
	}
	public static void LoadLevel(string name) { Engine.load = name; }
	public static void Quit() { Engine.Quitting = true; }
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
	public static float timeScale { get; set; } = 1;
}

public static class Input {
	internal static HashSet<KeyCode> now = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
	internal static bool mouse;
	public static Vector3 mousePosition { get; internal set; }
	public static bool GetKey(KeyCode key) { return now.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !prev.Contains(key); }
	public static bool GetKeyUp(KeyCode key) { return prev.Contains(key) && !now.Contains(key); }
	public static float GetAxis(string axis) { return axis == "Jump" && GetKey(KeyCode.Space) ? 1 : 0; }
	public static bool GetMouseButton(int button) { return button == 0 && mouse; }
	public static int touchCount { get { return 0; } }
	public static Touch GetTouch(int index) { return new Touch(); }
}

public struct Touch {
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

public static class Screen {
	public static int width { get { return 800; } }
	public static int height { get { return 500; } }
}
}
