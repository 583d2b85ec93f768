/// <summary>
/// レジェンドミッションのステージ。
/// </summary>
public class LegendMissionsDataManager : DataBase.ManagerBase<LegendMissionsDataManager, LegendMissionsData>
{
	/// <summary>
	/// サークルとステージの行。無ければ null。
	/// </summary>
	public static LegendMissionsData GetStageData(int circle_id, int stage)
	{
		// Scans every row. The first row matching both circle and stage wins, so a later duplicate
		// of the same pair is never returned.
		foreach (LegendMissionsData data in Instance.datas) {
			if (data.circle_id == circle_id && data.stage == stage) {
				return data;
			}
		}
		return null;
	}
}
