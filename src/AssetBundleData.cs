/// <summary>
/// アセットバンドルの種類。ラベルがバンドル名。
/// </summary>
public class AssetBundleData
{
	/// <summary>
	/// ITEM's label "item" makes Resources/AssetBundles/item.txt the file read.
	/// </summary>
	public enum Type
	{
		[Label("gacha")]
		GACHA,
		[Label("item")]
		ITEM,
		[Label("campaign")]
		CAMPAIGN,
	}
}
