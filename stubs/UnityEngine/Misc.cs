// Stand-in for Unity's engine (the host): Input, Screen, PlayerPrefs, Resources, Debug, GUI, RenderSettings, Social, the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		internal static readonly HashSet<string> keys = new();

		public static Touch[] touches => current;
		public static Touch GetTouch(int index) => current[index];
		/// <summary>
		/// An unknown key name just gives false in this stub, unlike Unity, which throws an
		/// ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKeyDown(string name) => keys.Contains(name);

		// Set by the host: touches stay until changed; a key is down during the next frame only.
		public static void SetTouches(params Touch[] touches) => current = touches;
		public static void SetKeyDown(string key) => keys.Add(key);
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static float dpi { get; set; }
	}

	// In memory for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new();

		public static IEnumerable<KeyValuePair<string, object>> Entries => prefs.OrderBy(p => p.Key, StringComparer.Ordinal);
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Resources
	{
		static readonly Dictionary<string, AudioClip> clips = new();

		// An AudioClip named after the path where Resources/<path>.wav exists beside the program.
		public static Object Load(string path)
		{
			if (!clips.TryGetValue(path, out var clip) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav")))
				clips[path] = clip = new AudioClip { name = path };
			return clip;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class GUI
	{
		internal static readonly HashSet<string> pressed = new();

		/// <summary>
		/// Nothing is drawn and the position is ignored: the result depends only on the label, so
		/// every button with the same text reads as pressed in the same frame.
		/// </summary>
		public static bool Button(Rect position, string text) => pressed.Contains(text);
		// Set by the host: the button with this label is pressed during the next frame.
		public static void Press(string label) => pressed.Add(label);
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
			Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

		// Before a platform is activated: nobody can sign in, reports fail.
		sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => callback(false);
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
			public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
			public void ShowLeaderboardUI() { }
		}
	}

	// The Android bridge: every call is recorded in Log (and printed) as "target.method(args)".
	public class AndroidJavaObject
	{
		public static readonly List<string> Log = new();
		protected string description;
		readonly bool builder;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = args.Length == 0 ? className : className + "(" + Args(args) + ")";
			builder = className.EndsWith("Intent");
		}

		public override string ToString() => description;

		public void Call(string methodName, params object[] args) => Record(methodName, args);

		// An Intent returns itself (builder style), keeping the call in its description.
		public T Call<T>(string methodName, params object[] args)
		{
			var call = Record(methodName, args);
			// A return type other than AndroidJavaObject gives its default, such as 0 for int or
			// null for string, unlike Unity, which returns the Java method's result.
			if (typeof(T) != typeof(AndroidJavaObject)) return default;
			if (!builder) return (T)(object)new AndroidJavaObject(call);
			description += "." + call;
			return (T)(object)this;
		}

		/// <summary>
		/// A string request gives back the field's own name rather than its value, and any type
		/// other than string or AndroidJavaObject gives its default, unlike Unity, which reads the
		/// Java static field.
		/// </summary>
		public T GetStatic<T>(string fieldName) =>
			typeof(T) == typeof(string) ? (T)(object)fieldName
			: typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(description + "." + fieldName)
			: default;

		protected string Record(string methodName, object[] args)
		{
			var call = methodName + "(" + Args(args) + ")";
			var line = description + "." + call;
			Log.Add(line);
			Console.WriteLine(line);
			return call;
		}

		static string Args(object[] args) => string.Join(", ", args.Select(a => a switch
		{
			null => "null",
			string s => "\"" + s + "\"",
			_ => Convert.ToString(a, CultureInfo.InvariantCulture)
		}));
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			var call = Record(methodName, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call) : default;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}
