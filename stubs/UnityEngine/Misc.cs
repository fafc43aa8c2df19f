// Stands in for small parts of the Unity engine (not rebuilt here): Time, Debug (to the console), Application,
// Input (set by the host), PlayerPrefs (memory + a JSON file), and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = EngineHost.FrameTime;
			unscaledTime += unscaledDeltaTime;
			// deltaTime here is the host's FrameTime times timeScale and is never capped, unlike
			// Unity, which caps it at Time.maximumDeltaTime.
			deltaTime = EngineHost.FrameTime * timeScale;
			time += deltaTime;
		}
		internal static void ResetClock() { deltaTime = time = unscaledDeltaTime = unscaledTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	/// <summary>One line to Console.Out per call.</summary>
	public static class Debug
	{
		static string Line(object message) => (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | ");
		public static void Log(object message) => Console.Out.WriteLine(Line(message));
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Line(message));
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + Line(message));
		public static void LogException(Exception exception) => Messages.LogException(exception);
	}

	public static class Application
	{
		public static string persistentDataPath => Engine.persistentDataPath;
		public static int targetFrameRate { get; set; } = -1;
	}

	/// <summary>Buttons and axes are what the host set with EngineHost.SetButton/SetAxis.</summary>
	public static class Input
	{
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();

		internal static void NextFrame() { lastFrame = thisFrame; thisFrame = new HashSet<string>(buttons); }

		/// <summary>
		/// A button the host never set reads as not held in this stub, unlike Unity, which throws
		/// an ArgumentException for a button name missing from its input settings. GetAxisRaw
		/// likewise gives 0 for an unknown axis where Unity throws.
		/// </summary>
		public static bool GetButton(string buttonName) => thisFrame.Contains(buttonName);
		/// <summary>True only in the first frame in which the button is down.</summary>
		public static bool GetButtonDown(string buttonName) => thisFrame.Contains(buttonName) && !lastFrame.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => !thisFrame.Contains(buttonName) && lastFrame.Contains(buttonName);
		public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? Mathf.Clamp(v, -1f, 1f) : 0f;
		/// <summary>
		/// GetAxis is the clamped raw value in this stub, with no smoothing, unlike Unity, where
		/// keyboard and button axes ease toward their target at the axis's sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);
	}

	/// <summary>Kept in memory and written to playerprefs.json in the persistent data path on Save (and on Quit).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				string file = FilePath;
				if (File.Exists(file))
					foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>())
						values[kv.Key] = kv.Value is long l ? (object)(int)l : kv.Value is double d ? (object)(float)d : kv.Value;
				return values;
			}
		}
		static string FilePath => Path.Combine(Engine.persistentDataPath, "playerprefs.json");
		internal static void Unload() { values = null; }

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Engine.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute { public readonly int minLines, maxLines; public TextAreaAttribute() { minLines = 3; maxLines = 3; } public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; } }
	/// <summary>AddComponent adds the required components first when they are missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
