/// <summary>
/// カップ戦の開催の行。出場制限 (コスト、レア度、バーコード選手、国籍、レジェンド、重複、フレンド、
/// 受賞選手、レア度ごとのレジェンド所持数) を持つ。0 はその制限なし。
/// </summary>
public class CupScheduleData : DataBase.DataBasis
{
	/// <summary>
	/// Must stay named id, because ManagerBase.Setup indexes rows by this field name through
	/// reflection and CupScheduleDataManager.Get(int) reads that index.
	/// </summary>
	public int id;
	public int cup_number;
	public int deck_cost;
	public int max_rarities;
	public int min_barcode;
	public int nationality;
	public int nationality_foreigner;
	public int max_legend;
	public int max_duplicated_footballer;
	public int max_friends;
	public int award_footballer1;
	public int award_footballer2;
	public int rare7_legend_num;
	public int rare6_legend_num;
	public int rare5_legend_num;
}
