/// <summary>
/// アイテムガチャのマスター。
/// </summary>
public class ItemGachaDataManager : DataBase.ManagerBase<ItemGachaDataManager, ItemGachaData>
{
	/// <summary>
	/// now に引けるアイテムガチャ (マスター順)。
	/// </summary>
	public static ItemGachaData[] GetItemGachaDataList(System.DateTime now)
	{
		return Instance.datas.FindAll(d => GachaGroupDataManager.IsInPeriod(d.start_at, d.end_at, now)).ToArray();
	}
}
