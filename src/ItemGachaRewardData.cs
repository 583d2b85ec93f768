/// <summary>
/// アイテムガチャの当たりの行: アイテムガチャ item_gacha_id の当たりの一つ (package_name はその名前、空もある)。
/// </summary>
public class ItemGachaRewardData : DataBase.DataBasis
{
	public int id;
	public int item_gacha_id;
	public string package_name;
}
