/// <summary>
/// 当たりでもらえるアイテムの行。ガチャ画面は読み込むだけで、中身は読まない。
/// </summary>
public class ItemGachaRewardPackageData : DataBase.DataBasis
{
	public int id;
}
