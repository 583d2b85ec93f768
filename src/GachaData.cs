/// <summary>
/// ガチャの候補者の行: ガチャ gacha_group_id で出る選手。
/// </summary>
public class GachaData : DataBase.DataBasis
{
	public int id;
	public int gacha_group_id;
	public int pc_footballer_id;
}
