using UnityEngine;

/// <summary>
/// アイテムガチャの行。payment_item_id を payment_item_count 払って引く (7 は BFB ポイント、8 はクラブマネー)。
/// bonus_item_id (0 はなし) はおまけ。start_at から end_at の間だけ引ける。
/// </summary>
public class ItemGachaData : DataBase.DataBasis
{
	public int id;
	public string name;
	public int payment_item_id;
	public int payment_item_count;
	public int bonus_item_id;
	public int bonus_item_count;
	/// <summary>ガチャ一覧での並び順</summary>
	public int position_id;
	public string start_at;
	public string end_at;

	/// <summary>
	/// 一覧のバナー。バンドルが無ければ null。
	/// </summary>
	public Texture LoadIcon(AssetBundle bundle)
	{
		return bundle != null ? bundle.Load("item_gacha_icon_" + id) as Texture : null;
	}
}
