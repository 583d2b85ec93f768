/// <summary>
/// 選手マスターの行。
/// </summary>
public class PcFootballerData : CommonFootballerData
{
	/// <summary>
	/// 0 ならプレゼントに送れない。
	/// </summary>
	public int can_gift;
	/// <summary>
	/// 売ったときのクラブマネー。
	/// </summary>
	public int sell_price;
	/// <summary>
	/// 1 ならレジェンド選手。
	/// </summary>
	public int legend;
	/// <summary>
	/// 売ったときにもらえるアイテム。0 以下はなし。
	/// </summary>
	public int sell_item_id;
	public int sell_item_count;
}
