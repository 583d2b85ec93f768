/// <summary>
/// ポジションボーナス。ボーナス ID で引く。
/// </summary>
public class PositionBonusDataManager : DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>
{
}
