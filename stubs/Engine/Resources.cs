// Stand-ins for UnityEngine.Resources, TextAsset, Texture(2D) and PlayerPrefs (Unity cannot be had
// here). Resources.Load gives a prefab the host registered, the text of a .json file under Resources/,
// or a blank placeholder for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Prefabs by path, registered by the host (what the Resources folder holds in Unity).</summary>
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

		/// <summary>The Resources folder: the nearest Resources/ above the program.</summary>
		public static string Root
		{
			get {
				for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
					string candidate = Path.Combine(dir.FullName, "Resources");
					if (Directory.Exists(Path.Combine(candidate, "Master"))) return candidate;
				}
				return "Resources";
			}
		}

		public static Object Load(string path)
		{
			if (Prefabs.TryGetValue(path, out Object prefab)) return prefab;
			string file = Path.Combine(Root, path + ".json");
			if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			return new Texture2D { name = Path.GetFileName(path) };
		}

		public static void UnloadAsset(Object asset) { }

		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	/// <summary>A blank placeholder for art that cannot be had.</summary>
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
