/*
 * Maps a bundle name to a .txt file under Resources.Root/AssetBundles and opens it as an
 * AssetBundle, through one lazily created shared loader.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 端末に置いたアセットバンドルを読む。置き場所は Resources/AssetBundles/&lt;バンドル名&gt;.txt (中の名前の一覧)。
/// </summary>
public class AssetBundleLoader
{
	private static AssetBundleLoader instance;

	public static AssetBundleLoader Instance {
		get {
			if (instance == null) {
				instance = new AssetBundleLoader();
			}
			return instance;
		}
	}

	/// <summary>
	/// 無ければ null。
	/// </summary>
	public AssetBundle LoadAssetBundleFromLocal(string bundleName)
	{
		// "gacha" becomes Root/AssetBundles/gacha.txt.
		return AssetBundle.CreateFromFile(Path.Combine(Path.Combine(Resources.Root, "AssetBundles"), bundleName + ".txt"));
	}
}
