// Stands in for the Unity engine's immediate-mode GUI (not rebuilt here): nothing is drawn; labels and toggles are
// recorded in EngineHost.GuiLog ("label: text", "toggle: [x] text") for the host's summary.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public static GUIStyle none => new GUIStyle { name = "none" };
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
	}

	public static class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get => skinValue != null ? skinValue : skinValue = ScriptableObject.CreateInstance<GUISkin>(); set => skinValue = value; }
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind; internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public static class GUILayout
	{
		static void Record(string line) => Engine.guiLog.Add(line);

		public static void Label(string text, params GUILayoutOption[] options) => Record("label: " + text);
		/// <summary>
		/// The value always comes back unchanged, because no click can reach the toggle here. Unity
		/// returns the flipped value on the frame the toggle is clicked.
		/// </summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { Record("toggle: [" + (value ? "x" : " ") + "] " + text); return value; }
		/// <summary>Nobody clicks an IMGUI button here.</summary>
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
		public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
	}
}
