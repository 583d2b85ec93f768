/// <summary>
/// レア度のマスター。
/// </summary>
public class RarityDataManager : DataBase.ManagerBase<RarityDataManager, RarityData>
{
}
