/// <summary>
/// アイテムマスター。
/// </summary>
public class ItemDataManager : DataBase.ManagerBase<ItemDataManager, ItemData>
{
	/// <summary>
	/// category のアイテムのうち index 番目 (0 から)。無ければ null。
	/// </summary>
	public static ItemData GetItemFromCategoryID(ItemCategoryId category, int index)
	{
		foreach (ItemData data in Instance.datas) {
			if (data.category_id == category && index-- == 0) {
				return data;
			}
		}
		return null;
	}
}
