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

	/// <summary>
	/// 今の所持数に count を足すと持てる上限 (MAX_ITEM_STACK) を超えるか。
	/// </summary>
	public static bool IsOverMax(ItemData item, int count)
	{
		return GameStateManager.HaveItemStack(item.id) + count > GameConstantDataManager.Get("MAX_ITEM_STACK").intValue;
	}
}
