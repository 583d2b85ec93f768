/// <summary>
/// アイテムガチャの当たりのマスター。
/// </summary>
public class ItemGachaRewardDataManager : DataBase.ManagerBase<ItemGachaRewardDataManager, ItemGachaRewardData>
{
}
