// Stand-ins for UnityEngine.Application, Time, Debug and Random (Unity cannot be had here): LoadLevel
// builds the named scene with the builder the host registered, after destroying what is not kept.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;

		public static string loadedLevelName { get; internal set; }

		/// <summary>Where PlayerPrefs and saved data live: UNITY_PERSISTENT_DATA_PATH, else a folder under the temp dir.</summary>
		public static string persistentDataPath
		{
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
					?? Path.Combine(Path.GetTempPath(), "game-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name)
		{
			if (!Engine.Scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			pendingLevel = name;
			if (!Engine.InFrame) DoLoad();
		}

		internal static void DoLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Engine.ClearScene(false);
			loadedLevelName = name;
			Engine.Scenes[name]();
		}
	}

	public static class Time
	{
		/// <summary>Fixed, so that runs repeat.</summary>
		public static float deltaTime = 1f / 30f;

		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static int seed { set { rng = new System.Random(value); } }

		/// <summary>max is exclusive, as in Unity; an empty range gives min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>max is inclusive, as in Unity.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
