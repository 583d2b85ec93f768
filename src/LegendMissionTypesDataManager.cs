/// <summary>
/// レジェンドミッションの種類。
/// </summary>
public class LegendMissionTypesDataManager : DataBase.ManagerBase<LegendMissionTypesDataManager, LegendMissionTypesData>
{
	/// <summary>
	/// 種類 ID の行。無ければ null。
	/// </summary>
	public static LegendMissionTypesData GetData(int id)
	{
		return Get(id);
	}
}
