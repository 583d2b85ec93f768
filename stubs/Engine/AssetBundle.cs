// Stand-in for UnityEngine.AssetBundle (Unity cannot be had here): a bundle file lists the names of the
// assets it holds, one a line; the art itself cannot be had, so Load gives a blank placeholder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly HashSet<string> assetNames = new HashSet<string>();

		/// <summary>Null when there is no such file.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
			foreach (string line in File.ReadAllLines(path)) {
				if (line.Trim().Length > 0) bundle.assetNames.Add(line.Trim());
			}
			return bundle;
		}

		public bool Contains(string assetName) { return assetNames.Contains(assetName); }

		public Object Load(string assetName)
		{
			return Contains(assetName) ? new Texture2D { name = assetName } : null;
		}

		public void Unload(bool unloadAllLoadedObjects) { assetNames.Clear(); }
	}
}
