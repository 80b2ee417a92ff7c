// Stand-in for Unity's runtime services on an Android phone: Application, Screen, Time, Input, PlayerPrefs, SystemInfo, Resources, Debug, headless.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android; in Unity it is read-only and reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static int targetFrameRate;
		public static string persistentDataPath;
		public static string temporaryCachePath;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The example loads the scene at the end of the frame.</summary>
		public static void LoadLevelAsync(int level) { Engine.pending_level = level; }

		public static void Quit() { Engine.Print("quit"); Engine.quit = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size that never changes; Unity reports the real screen in pixels.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60;
	}

	public static class QualitySettings
	{
		/// <summary>
		/// Empty here, so the quality level never changes; in Unity it lowers the quality level by
		/// one.
		/// </summary>
		public static void DecreaseLevel() { }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("vibrate"); }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration;
		public float deltaTime;
	}

	/// <summary>Set by the example each frame: one finger, the back key and the tilt.</summary>
	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static bool back_key;
		public static List<AccelerationEvent> acceleration_events = new List<AccelerationEvent>();

		internal static void Reset() { touches.Clear(); back_key = false; acceleration_events.Clear(); GUI.click = null; }

		internal static void EndFrame() { back_key = false; GUI.click = null; }

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static Vector3 mousePosition { get { return touches.Count > 0 ? (Vector3)touches[0].position : Vector3.zero; } }

		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back_key; }

		/// <summary>
		/// The name argument is ignored and only the first touch counts; Unity looks the name up
		/// among the Input Manager's virtual buttons.
		/// </summary>
		public static bool GetButton(string name) { return touches.Count > 0 && touches[0].phase != TouchPhase.Ended; }

		public static bool GetButtonDown(string name) { return touches.Count > 0 && touches[0].phase == TouchPhase.Began; }

		public static bool GetButtonUp(string name) { return touches.Count > 0 && touches[0].phase == TouchPhase.Ended; }

		public static int accelerationEventCount { get { return acceleration_events.Count; } }

		public static AccelerationEvent GetAccelerationEvent(int index) { return acceleration_events[index]; }
	}

	/// <summary>Kept in a file in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath() { return Path.Combine(Application.persistentDataPath, "player_prefs.txt"); }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath())) return;
			foreach (string line in File.ReadAllLines(FilePath()))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
			}
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			// Each set rewrites the whole file, unlike Unity, which holds changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllLines(FilePath(), values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string default_value) { return values.TryGetValue(key, out string v) ? v : default_value; }
		public static int GetInt(string key, int default_value) { return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : default_value; }
		public static float GetFloat(string key, float default_value) { return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : default_value; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "stand-in-device-0001";
	}

	/// <summary>Returns what the example registered under a path.</summary>
	public static class Resources
	{
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path, Type type) { return assets.TryGetValue(path, out Object o) && type.IsInstanceOfType(o) ? o : null; }

		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogWarning(object message) { Engine.Print("warning: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
	}
}
