/*
 * At startup, picks one numbered picture from the cached campaign asset bundle: finds the first
 * missing number from 1, adds a ResourceLoader for a random earlier number, releases the cache and
 * removes itself.
 */
using UnityEngine;

public class TeamGirlLoader : MonoBehaviour
{
	const int MAX_INDEX = 10;
	
	public string resourceNamePattern = "footballer_girl_fin{0}";

	void Start (){
		// asssetbundleのキャッシュを取得
		AssetBundle teamGirlAssetBundleCache=ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel()).bundle;

		// assetbundleのキャッシュが存在している場合にのみ実行
		if(teamGirlAssetBundleCache!=null){

			// 含まれていない最初の番号を探し、それより前の番号からランダムに読み込む
			for(int i=1;i<=MAX_INDEX+1;i++){
				if(i>MAX_INDEX || !teamGirlAssetBundleCache.Contains( string.Format( resourceNamePattern , i.ToString() ) ) ){
					// When picture 1 is missing nothing is loaded. If all ten exist, 1-10 are
					// chosen from.
					if(i>1){
						// Integer Random.Range excludes its upper bound, so if 4 is the first
						// missing number, 1, 2 or 3 is picked.
						int pictureNo=Random.Range(1,i);
						ResourceLoader resourceLoader=gameObject.AddComponent<ResourceLoader>();
						resourceLoader.assetBundleType=AssetBundleData.Type.CAMPAIGN;
						resourceLoader.resFolder=string.Empty;
						resourceLoader.resName=string.Format(resourceNamePattern,pictureNo.ToString());
						resourceLoader.searchMaterialName="LoadingGirlMat";
						resourceLoader.searchInChildren=false;
					}
					break;
				}
			}

			// assetbundleのキャッシュを解放
			ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.CAMPAIGN.GetLabel());
		}

		// Only this component is destroyed; the added ResourceLoader stays.
		Destroy(this);
	}
}
