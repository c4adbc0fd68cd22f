// Stand-in for Unity's engine API (UnityEngine): immediate-mode GUI, recorded as lines instead of drawn.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public string name = "";
		public float fixedWidth, fixedHeight;
		public RectOffset padding = new RectOffset();
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) {
			name = other.name; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			normal = new GUIStyleState { background = other.normal.background };
		}
	}

	public class GUISkin : Object {
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		// One style per name, made on first use.
		public GUIStyle GetStyle(string styleName) {
			GUIStyle s;
			// Unity's skin reports a name it does not hold and returns its error style rather than
			// adding a new style under that name.
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public sealed class GUILayoutOption {
		internal string kind;
		internal float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	// Host side: the lines a frame's GUI calls showed, and the clicks and slides the host asked for.
	internal static class GUIHost {
		static List<string> lines = new List<string>();
		internal static IList<string> Drawn = lines.AsReadOnly();
		static string clickKey;
		internal static bool clicked;
		static int clickNth, clickSeen, slideNth, slideSeen;
		static float slideValue;

		internal static void BeginFrame() { lines = new List<string>(); clickSeen = slideSeen = 0; }
		internal static void EndFrame() { Drawn = lines.AsReadOnly(); clickKey = null; slideNth = 0; }
		internal static void Click(string key, int nth) { clickKey = key; clickNth = nth; clicked = false; }
		internal static void Slide(int nth, float value) { slideNth = nth; slideValue = value; }
		internal static void Reset() {
			BeginFrame(); EndFrame();
			GUI.skin = null; GUI.contentColor = Color.white; GUI.depth = 0; GUI.matrix = Matrix4x4.identity;
		}

		// A key is the text, else the style's name, else the image's name.
		internal static string Key(string text, GUIStyle style, Texture image) {
			if (!string.IsNullOrEmpty(text)) return text;
			if (style != null && !string.IsNullOrEmpty(style.name)) return style.name;
			return image ? image.name : "";
		}
		internal static void Add(string kind, string key) { lines.Add(kind + ": " + key); }
		internal static bool Button(string key) {
			Add("Button", key);
			if (key != clickKey || ++clickSeen != clickNth) return false;
			return clicked = true;
		}
		internal static float Slider(float value) {
			if (++slideSeen == slideNth) value = slideValue;
			Add("Slider", value.ToString(CultureInfo.InvariantCulture));
			return value;
		}
	}

	public static class GUI {
		static GUISkin currentSkin;
		// Null gives back a default skin, as in Unity.
		public static GUISkin skin { get { return currentSkin ? currentSkin : (currentSkin = new GUISkin()); } set { currentSkin = value; } }
		public static Color contentColor = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Label(Rect position, string text, GUIStyle style = null) { GUIHost.Add("Label", GUIHost.Key(text, style, null)); }
		public static void Box(Rect position, string text, GUIStyle style = null) { GUIHost.Add("Box", GUIHost.Key(text, style, null)); }
		public static bool Button(Rect position, string text, GUIStyle style = null) { return GUIHost.Button(GUIHost.Key(text, style, null)); }
		/// <summary>
		/// position, leftValue and rightValue are ignored here, so neither a passed value nor one
		/// set by Slide is clamped to the range, as Unity's slider clamps it.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return GUIHost.Slider(value); }
		public static void DrawTexture(Rect position, Texture image) { GUIHost.Add("Texture", image ? image.name : ""); }
	}

	// Layout is not computed; areas, groups and spaces show nothing.
	public static class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIHost.Add("Label", GUIHost.Key(text, style, null)); }
		public static void Box(string text, params GUILayoutOption[] options) { Box(text, null, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUIHost.Add("Box", GUIHost.Key(text, style, null)); }
		public static void Box(Texture image, params GUILayoutOption[] options) { GUIHost.Add("Box", GUIHost.Key(null, null, image)); }
		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIHost.Button(GUIHost.Key(text, style, null)); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(image, null, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUIHost.Button(GUIHost.Key(null, style, image)); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect, GUIStyle style = null) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
	}
}
