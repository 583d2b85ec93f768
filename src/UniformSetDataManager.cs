/// <summary>
/// ユニフォームの組のマスター。
/// </summary>
public class UniformSetDataManager : DataBase.ManagerBase<UniformSetDataManager, UniformSetData>
{
}
