/// <summary>
/// 選手マスター。
/// </summary>
public class PcFootballerDataManager : DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>
{
	/// <summary>
	/// 選手マスターの行。無ければ null。
	/// </summary>
	public static PcFootballerData GetPcFootBaller(int id)
	{
		return Get(id);
	}
}
