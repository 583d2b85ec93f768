/// <summary>
/// 当たり item_gacha_reward_id でもらえるアイテムの行。
/// </summary>
public class ItemGachaRewardPackageData : DataBase.DataBasis
{
	public int id;
	public int item_gacha_reward_id;
	public int item_id;
	public int item_count;
}
