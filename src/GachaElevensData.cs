/// <summary>
/// 11 人揃えの行: 上位のガチャから 1 人、下位のガチャから 10 人。
/// </summary>
public class GachaElevensData : DataBase.DataBasis
{
	public int id;
	public int gacha_group_id_high;
	public int gacha_group_id_low;
}
