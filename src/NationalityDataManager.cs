/// <summary>
/// 国籍。id で引く。
/// </summary>
public class NationalityDataManager : DataBase.ManagerBase<NationalityDataManager, NationalityData>
{
}
