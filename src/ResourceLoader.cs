/*
 * In Start, borrows the bundle named by assetBundleType's label from ResourceLoaderCache. It loads
 * resFolder + resName as a texture, puts it on each renderer whose material name matches, then
 * releases the bundle. When the bundle failed to load it returns without releasing, which matches
 * the cache never counting failed loads.
 */
using UnityEngine;

/// <summary>
/// アセットバンドルのテクスチャを、この GameObject (searchInChildren なら子も) の
/// searchMaterialName という名前のマテリアルに貼る。
/// </summary>
public class ResourceLoader : MonoBehaviour
{
	public AssetBundleData.Type assetBundleType;
	public string resFolder = string.Empty;
	public string resName = string.Empty;
	public string searchMaterialName = string.Empty;
	public bool searchInChildren;

	void Start()
	{
		string bundleName = assetBundleType.GetLabel();
		AssetBundle bundle = ResourceLoaderCache.Instance.getCacheData(bundleName).bundle;
		if (bundle == null) {
			return;
		}
		Texture texture = bundle.Load(resFolder + resName) as Texture;
		Renderer[] renderers = searchInChildren ? GetComponentsInChildren<Renderer>() : new Renderer[] { renderer };
		foreach (Renderer r in renderers) {
			if (r != null && r.material.name == searchMaterialName) {
				r.material.mainTexture = texture;
			}
		}
		ResourceLoaderCache.Instance.releaseCacheData(bundleName);
	}
}
