/// <summary>
/// ゲーム定数。key で引く。
/// </summary>
public class GameConstantDataManager : DataBase.ManagerBase<GameConstantDataManager, GameConstantData>
{
}
