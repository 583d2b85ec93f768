/// <summary>
/// アイテムガチャの当たりの行 (package_name はその名前、空もある)。
/// </summary>
public class ItemGachaRewardData : DataBase.DataBasis
{
	public int id;
	public string package_name;
}
