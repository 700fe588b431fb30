// Stands in for the Unity engine: Application, Debug, PlayerPrefs, SystemInfo, Screen and Input (nothing is ever pressed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static string s_LoadedLevelName = "";

		public static string companyName { get { return "DefaultCompany"; } }
		public static string productName { get { return "Game"; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.7f1"; } }
		/// <summary>
		/// These are fixed values, whereas Unity reports whether it runs in the editor or on a
		/// mobile device.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.persistentDataPath);
				return Engine.persistentDataPath;
			}
		}
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), companyName, productName); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return Engine.s_Scenes.IndexOf(s_LoadedLevelName); } }
		public static int levelCount { get { return Engine.s_Scenes.Count; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLoad(levelName); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }

		/// <summary>
		/// Only logs the link; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only sets Engine.quitRequested; Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }

		internal static void Report(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message, null); }
		public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogError(object message) { Write(LogType.Error, message, null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Console.Error.WriteLine(exception);
			Application.Report(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		/// <summary>
		/// The stack trace is always null here, so logMessageReceived gets an empty one where Unity
		/// passes the caller's trace. The context object is ignored.
		/// </summary>
		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(type + ": " + text);
			Application.Report(text, stackTrace ?? "", type);
		}
	}

	// Kept in memory; Save() writes them to PlayerPrefs.json under Application.persistentDataPath, read back at first use.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static readonly object s_Lock = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return s_Values;
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					{
						foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
						{
							foreach (JsonProperty p in kind.Value.EnumerateObject())
							{
								if (kind.Name == "ints") s_Values[p.Name] = p.Value.GetInt32();
								else if (kind.Name == "floats") s_Values[p.Name] = p.Value.GetSingle();
								else s_Values[p.Name] = p.Value.GetString();
							}
						}
					}
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs could not be read: " + e.Message); }
				return s_Values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Lock) return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}
		static void Set(string key, object value) { lock (s_Lock) Values[key] = value; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_Lock) Values.Remove(key); }
		public static void DeleteAll() { lock (s_Lock) Values.Clear(); }

		/// <summary>
		/// Only this call writes the file; Unity also saves PlayerPrefs on its own when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			var ints = new Dictionary<string, int>();
			var floats = new Dictionary<string, float>();
			var strings = new Dictionary<string, string>();
			lock (s_Lock)
			{
				foreach (KeyValuePair<string, object> p in Values)
				{
					if (p.Value is int i) ints[p.Key] = i;
					else if (p.Value is float f) floats[p.Key] = f;
					else strings[p.Key] = (string)p.Value;
				}
			}
			File.WriteAllText(FilePath, JsonSerializer.Serialize(new Dictionary<string, object> { { "ints", ints }, { "floats", floats }, { "strings", strings } }));
		}

		internal static void Forget() { lock (s_Lock) s_Values = null; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed model name, where Unity reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Gives the memory the .NET garbage collector may use, in MB, rather than the installed
		/// RAM that Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class Screen
	{
		/// <summary>
		/// Starts at 1280×720 and changes only through SetResolution; Unity reports the real window
		/// or display size.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		/// <summary>
		/// Fixed at 96, where Unity reads the display.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
}
