/// <summary>
/// カップ戦の開催。開催 ID で引く。
/// </summary>
public class CupScheduleDataManager : DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>
{
}
