/// <summary>
/// 11 人揃えのマスター。
/// </summary>
public class GachaElevensDataManager : DataBase.ManagerBase<GachaElevensDataManager, GachaElevensData>
{
	public static GachaElevensData GetGachaElevensData(int id)
	{
		// Same as the inherited Get by id, so an absent id gives null.
		return Get(id);
	}
}
