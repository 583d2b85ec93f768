/// <summary>
/// 選手マスター。
/// </summary>
public class PcFootballerDataManager : DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>
{
}
