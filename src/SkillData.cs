/// <summary>
/// 特技の行。id は skill_id * 10 + level。
/// ratio は発動率 (%)、intensity は発動時の効果量。
/// </summary>
public class SkillData : DataBase.DataBasis
{
	public int id;
	public int skill_id;
	public int level;
	public int logic_skill_id;
	public string name;
	public int ratio;
	public int intensity;
}
