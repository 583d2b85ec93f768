/// <summary>
/// 選手マスターの行。
/// </summary>
public class PcFootballerData : DataBase.DataBasis
{
	public int id;
	public string name;
	/// <summary>
	/// 売ったときにもらえるアイテム。0 以下はなし。
	/// </summary>
	public int sell_item_id;
	public int sell_item_count;
}
