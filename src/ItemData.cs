/// <summary>
/// アイテムマスターの行。
/// </summary>
public class ItemData : DataBase.DataBasis
{
	public int id;
	public string name;
	public ItemCategoryId category_id;
	/// <summary>
	/// アイテムのアセットバンドル (item) の中の画像名。
	/// </summary>
	public string image_id;
}
