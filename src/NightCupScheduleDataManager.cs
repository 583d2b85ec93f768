/// <summary>
/// ナイトカップの開催。開催 ID で引く。
/// </summary>
public class NightCupScheduleDataManager : DataBase.ManagerBase<NightCupScheduleDataManager, NightCupScheduleData>
{
}
