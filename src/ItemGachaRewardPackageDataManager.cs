/// <summary>
/// 当たりでもらえるアイテムのマスター。
/// </summary>
public class ItemGachaRewardPackageDataManager : DataBase.ManagerBase<ItemGachaRewardPackageDataManager, ItemGachaRewardPackageData>
{
}
