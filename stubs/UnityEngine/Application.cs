// Stand-in for the Unity engine: Application (scenes through the host's builders), platform, PlayerPrefs
// kept in a file, Handheld and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return EngineHost.Platform; }
		}

		public static bool isEditor
		{
			get { return EngineHost.Platform == RuntimePlatform.WindowsEditor || EngineHost.Platform == RuntimePlatform.OSXEditor; }
		}

		// the run's data folder: the folder that the host names for the PlayerPrefs file
		public static string persistentDataPath
		{
			get { return EngineHost.PrefsFolder; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name)
		{
			EngineHost.RequestLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_done = false;
			EngineHost.RequestLevel(name, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			// The address is only logged here; Unity opens it in the system's browser.
			Debug.Log("OpenURL " + url);
		}
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 2
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			// No movie is shown, and the call returns true at once; Unity plays the file full
			// screen.
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e);
		}
	}

	// Kept in EngineHost.PrefsFolder/PlayerPrefs.json, written by Save() and when the host quits (EngineHost.Quit).
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(EngineHost.PrefsFolder, "PlayerPrefs.json"); }
		}

		static Store Data
		{
			get
			{
				if (s_store == null || s_loadedFrom != FilePath)
				{
					s_loadedFrom = FilePath;
					s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return s_store;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(EngineHost.PrefsFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		public static bool HasKey(string key)
		{
			return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Data.Ints.Remove(key);
			Data.Floats.Remove(key);
			Data.Strings.Remove(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			Data.Ints[key] = value;
		}

		public static float GetFloat(string key)
		{
			float v;
			return Data.Floats.TryGetValue(key, out v) ? v : 0f;
		}

		public static void SetFloat(string key, float value)
		{
			DeleteKey(key);
			Data.Floats[key] = value;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			Data.Strings[key] = value;
		}
	}
}
