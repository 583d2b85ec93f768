/// <summary>
/// ガチャのキャンペーンの行: ガチャ gacha_group_id を start_at から end_at の間、type の価格
/// (PRICE は price_campaign、INIT_PRICE は初回の init_price_campaign) にする。
/// </summary>
public class CampaginSchedulesData : DataBase.DataBasis
{
	public const int TYPE_PRICE = 1;
	public const int TYPE_INIT_PRICE = 2;

	public int id;
	public int gacha_group_id;
	public int type;
	public string start_at;
	public string end_at;
}
