/*
 * Shares loaded asset bundles by name with a reference count. getCacheData loads a bundle on first
 * use and increments its count. releaseCacheData decrements the count and, once it reaches zero,
 * unloads the bundle with Unload(false) and forgets it. Each get must be paired with one release.
 */
using System.Collections.Generic;

/// <summary>
/// 読んだアセットバンドルを使っている間だけ持つ。getCacheData で借り、releaseCacheData で返す。
/// 誰も借りていなければ手放す。
/// </summary>
public class ResourceLoaderCache
{
	public class CacheData
	{
		/// <summary>
		/// 読めなければ null。
		/// </summary>
		public UnityEngine.AssetBundle bundle;
		public int count;
	}

	private static ResourceLoaderCache instance;

	private Dictionary<string, CacheData> caches = new Dictionary<string, CacheData>();

	public static ResourceLoaderCache Instance {
		get {
			if (instance == null) {
				instance = new ResourceLoaderCache();
			}
			return instance;
		}
	}

	public CacheData getCacheData(string bundleName)
	{
		CacheData data;
		if (!caches.TryGetValue(bundleName, out data)) {
			data = new CacheData();
			data.bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(bundleName);
			// A failed load is returned with count 0 and is not cached, so the next request tries
			// to load it again.
			if (data.bundle == null) {
				return data;
			}
			caches[bundleName] = data;
		}
		data.count++;
		return data;
	}

	public void releaseCacheData(string bundleName)
	{
		CacheData data;
		if (caches.TryGetValue(bundleName, out data) && --data.count <= 0) {
			data.bundle.Unload(false);
			caches.Remove(bundleName);
		}
	}
}
