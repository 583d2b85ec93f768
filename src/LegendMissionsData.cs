/// <summary>
/// レジェンドミッションのステージの行。ミッションの種類を 4 つまで持つ (0 はなし)。
/// </summary>
public class LegendMissionsData : DataBase.DataBasis
{
	public int id;
	public int circle_id;
	public int stage;
	/// <summary>
	/// Each non-zero value is a mission type id, looked up with
	/// LegendMissionTypesDataManager.GetData.
	/// </summary>
	public int mission_type_id1;
	public int mission_type_id2;
	public int mission_type_id3;
	public int mission_type_id4;
}
