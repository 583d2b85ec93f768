using UnityEngine;

/// <summary>
/// ガチャ (選手の抽選) の行。category_id は GachaScene.Category、価格の単位はカテゴリーで決まる。
/// start_at から end_at ("yyyy-MM-dd HH:mm:ss") の間だけ引ける。
/// </summary>
public class GachaGroupData : DataBase.DataBasis
{
	public int id;
	public int category_id;
	public int price;
	/// <summary>初回 (と日替わりの一回目) の価格</summary>
	public int init_price;
	/// <summary>キャンペーン中の価格</summary>
	public int price_campaign;
	/// <summary>キャンペーン中の初回の価格</summary>
	public int init_price_campaign;
	/// <summary>CAMPAIGN カテゴリーで払うアイテム</summary>
	public int payment_item_id;
	/// <summary>11 人揃え (GachaElevensData) の id。0 はなし。</summary>
	public int gacha_eleven_id;
	/// <summary>ガチャ一覧での並び順</summary>
	public int position_id;
	public string start_at;
	public string end_at;

	/// <summary>
	/// 一覧のバナー。バンドルが無ければ null。
	/// </summary>
	public Texture LoadIcon(AssetBundle bundle)
	{
		return bundle != null ? bundle.Load("gacha_icon_" + id) as Texture : null;
	}

	/// <summary>
	/// 候補者画面の大きなバナー。バンドルが無ければ null。
	/// </summary>
	public Texture LoadLargeIcon(AssetBundle bundle)
	{
		return bundle != null ? bundle.Load("gacha_large_icon_" + id) as Texture : null;
	}
}
