// Stand-in for Unity's engine API (UnityEngine): objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	public virtual string name { get; set; }
	public Object() {}

	// A destroyed object compares equal to null, as in Unity.
	public static bool operator ==(Object a, Object b) {
		bool an = !a, bn = !b;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }
	public override bool Equals(object o) { return ReferenceEquals(this, o); }
	public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	public override string ToString() { return name + " (" + GetType().FullName + ")"; }

	// Takes effect at the end of the frame.
	public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
	public static void DontDestroyOnLoad(Object o) {
		GameObject g = o as GameObject ?? (o as Component)?.go;
		// The mark goes on the root of whatever hierarchy holds the object, so a child keeps its
		// whole tree; Unity applies DontDestroyOnLoad only to root objects and only warns for a
		// child.
		if (g is not null) g.transform.root.go.kept = true;
	}
	public static Object Instantiate(Object o) { return Copy(o, null, Quaternion.identity); }
	public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) { return Copy(o, position, rotation); }

	// Deep copy of the hierarchy; the components' fields are copied as they are.
	static Object Copy(Object o, Vector3? pos, Quaternion rot) {
		GameObject src = o as GameObject ?? (o as Component)?.go;
		// Any other object is a shallow copy that keeps its name; Unity adds "(Clone)" to the name
		// of any object it instantiates, as the branch below does for a hierarchy.
		if (src is null) return (Object)o.MemberwiseClone();
		var map = new Dictionary<Object, Object>();
		GameObject root = Clone(src, map);
		root.name = src.name + "(Clone)";
		root.transform.position = pos ?? src.transform.position;
		if (pos != null) root.transform.rotation = rot;
		// A field that points at another object in the copied tree still points at the original
		// after this copy; Unity's Instantiate points such references at the matching copies
		// instead.
		foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, kv.Value);
		foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true)) Engine.Wake(mb);
		return o is GameObject ? root : map[o];
	}

	static GameObject Clone(GameObject s, Dictionary<Object, Object> map) {
		var g = new GameObject(s.name) { tag = s.tag, active = s.active };
		map[s] = g;
		map[s.transform] = g.transform;
		g.transform.lp = s.transform.lp; g.transform.ls = s.transform.ls; g.transform.rotation = s.transform.rotation;
		foreach (var c in s.comps) {
			if (c is Transform) continue;
			var n = g.Add(c.GetType());
			if (c is Behaviour b) ((Behaviour)n).en = b.en;
			map[c] = n;
		}
		foreach (var k in s.transform.kids) {
			var kc = Clone(k.go, map).transform;
			kc.p = g.transform; g.transform.kids.Add(kc);
		}
		return g;
	}

	static void CopyFields(object s, object d) {
		for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(d, f.GetValue(s));
	}
}

public sealed class GameObject : Object {
	internal List<Component> comps = new List<Component>();
	internal bool active = true, prefab, kept;
	public string tag { get; set; } = "Untagged";
	public Transform transform { get; private set; }

	public GameObject() : this("New Game Object") {}
	public GameObject(string name) {
		this.name = name;
		transform = new Transform { go = this };
		comps.Add(transform);
		Engine.all.Add(this);
	}

	public GameObject gameObject { get { return this; } }
	public bool activeSelf { get { return active; } }
	internal bool ActiveChain { get { return active && (transform.p is null || transform.p.go.ActiveChain); } }
	// Prefab assets are never active in the scene.
	public bool activeInHierarchy { get { return ActiveChain && !transform.root.go.prefab; } }
	public void SetActive(bool value) { if (active != value) { active = value; Refresh(); } }
	internal void Refresh() { foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.Refresh(); }

	internal Component Add(Type t) {
		var c = (Component)Activator.CreateInstance(t, true);
		c.go = this; comps.Add(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(Type t) {
		var c = Add(t);
		if (c is MonoBehaviour mb) Engine.Wake(mb);
		return c;
	}
	public Component AddComponent(string type) {
		Type t = null;
		foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) t = t ?? a.GetType(type) ?? a.GetType("UnityEngine." + type);
		if (t != null) return AddComponent(t);
		Console.WriteLine("AddComponent: no script class named " + type);
		return null;
	}

	public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default(T); }
	public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
	public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var l = new List<T>(); Collect(l, includeInactive); return l.ToArray();
	}
	void Collect<T>(List<T> l, bool all) {
		if (!all && !ActiveChain) return;
		l.AddRange(comps.OfType<T>());
		foreach (var k in transform.kids) k.go.Collect(l, all);
	}

	// Calls the method on every MonoBehaviour that has it, with value when it takes a parameter.
	public void SendMessage(string methodName, object value = null) {
		foreach (var mb in GetComponents<MonoBehaviour>()) if (!mb.destroyed) Engine.Send(mb, methodName, value);
	}
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }
	public T GetComponent<T>() { return go.GetComponent<T>(); }
	public Component GetComponent(Type type) { return go.GetComponent(type); }
	public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
	public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
}

public class Behaviour : Component {
	internal bool en = true;
	// A plain flag, except that a MonoBehaviour gets OnEnable/OnDisable when it really changes.
	public bool enabled {
		get { return en; }
		set { if (en != value) { en = value; (this as MonoBehaviour)?.Refresh(); } }
	}
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, live, started, held;

	// Brings the messages in line with the state: Awake once active, then OnEnable/OnDisable.
	internal void Refresh() {
		if (held || destroyed || go is null) return;
		if (!awoken && go.activeInHierarchy) { awoken = true; Engine.Send(this, "Awake"); }
		bool act = go.activeInHierarchy;
		if (!act) StopAllCoroutines();
		bool l = act && en && !destroyed;
		if (l == live) return;
		live = l;
		Engine.Send(this, l ? "OnEnable" : "OnDisable");
	}

	public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
	public void InvokeRepeating(string methodName, float time, float repeatRate) {
		if (Engine.Find(GetType(), methodName) == null) Console.WriteLine("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
		Engine.invokes.Add(new Engine.Call { mb = this, name = methodName, due = Time.time + time, rate = repeatRate });
	}
	public void CancelInvoke() { CancelInvoke(null); }
	public void CancelInvoke(string methodName) {
		foreach (var c in Engine.invokes) if (c.mb == this && (methodName == null || c.name == methodName)) c.dead = true;
	}

	public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
	public Coroutine StartCoroutine(string methodName) { return Run(Engine.Send(this, methodName) as IEnumerator, methodName); }
	public void StopCoroutine(string methodName) { foreach (var c in Engine.routines) if (c.owner == this && c.name == methodName) c.done = true; }
	public void StopAllCoroutines() { foreach (var c in Engine.routines) if (c.owner == this) c.done = true; }
	Coroutine Run(IEnumerator routine, string n) {
		var c = new Coroutine { owner = this, it = routine, name = n, done = true };
		if (routine == null) return c;
		if (!go.activeInHierarchy) { Console.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return c; }
		c.done = false;
		Engine.routines.Add(c);
		c.Next();
		return c;
	}

	public static void print(object message) { Debug.Log(message); }
}

public class ScriptableObject : Object {
	public static T CreateInstance<T>() where T : ScriptableObject {
		var o = (T)Activator.CreateInstance(typeof(T), true);
		// Only Awake is sent here; Unity also sends OnEnable to a newly created ScriptableObject.
		Engine.Send(o, "Awake");
		return o;
	}
}

public class Transform : Component, IEnumerable {
	internal Transform p;
	internal List<Transform> kids = new List<Transform>();
	internal Vector3 lp, ls = Vector3.one;
	public Quaternion rotation { get; set; } = Quaternion.identity;
	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 lossyScale { get { return p is null ? ls : Mul(p.lossyScale, ls); } }
	// Rotation is kept but not applied.
	public Vector3 position {
		get { return p is null ? lp : p.position + Mul(p.lossyScale, lp); }
		set { lp = p is null ? value : Div(value - p.position, p.lossyScale); }
	}
	// Keeps the world position and scale.
	public Transform parent {
		get { return p; }
		set {
			Vector3 wp = position, wl = lossyScale;
			p?.kids.Remove(this);
			p = value; p?.kids.Add(this);
			position = wp;
			ls = p is null ? wl : Div(wl, p.lossyScale);
			go.Refresh();
		}
	}
	public Transform root { get { return p is null ? this : p.root; } }
	public int childCount { get { return kids.Count; } }
	public Transform GetChild(int index) { return kids[index]; }
	public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	public void Translate(Vector3 translation) { position = position + translation; }

	static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z); }
}

public class YieldInstruction {}

public sealed class WaitForSeconds : YieldInstruction {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// Resumes on a later frame: after null or a number, when scaled time has passed, when the awaited
// Coroutine has ended, or when the WWW is done.
public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator it;
	internal string name;
	internal bool done;
	object wait;
	int frame;
	float until;

	internal void Next() {
		try { if (!it.MoveNext()) { done = true; return; } }
		catch (Exception e) { Engine.Report(e); done = true; return; }
		wait = it.Current;
		frame = Engine.frame;
		until = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
	}
	internal bool Ready {
		get { return Engine.frame > frame && (wait is Coroutine c ? c.done : wait is WWW w ? w.isDone : Time.time >= until); }
	}
}
}
