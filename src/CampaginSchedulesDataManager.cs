/// <summary>
/// ガチャのキャンペーンのマスター。
/// </summary>
public class CampaginSchedulesDataManager : DataBase.ManagerBase<CampaginSchedulesDataManager, CampaginSchedulesData>
{
	/// <summary>
	/// ガチャ groupId が今キャンペーン価格か。
	/// </summary>
	public static bool IsGachaPrice(int groupId)
	{
		return IsOpen(groupId, CampaginSchedulesData.TYPE_PRICE);
	}

	/// <summary>
	/// ガチャ groupId に今キャンペーンの初回価格があるか。
	/// </summary>
	public static bool IsGachaInitPrice(int groupId)
	{
		return IsOpen(groupId, CampaginSchedulesData.TYPE_INIT_PRICE);
	}

	private static bool IsOpen(int groupId, int type)
	{
		// The clock is read once, so every row is judged against the same instant.
		System.DateTime now = System.DateTime.Now;
		// One matching row is enough; an empty master gives false.
		return Instance.datas.Exists(d => d.gacha_group_id == groupId && d.type == type && GachaGroupDataManager.IsInPeriod(d.start_at, d.end_at, now));
	}
}
