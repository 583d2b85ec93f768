/// <summary>
/// 特技の系統の行。同じ category の特技が一つの系統で、is_base がその系統の基本特技。
/// </summary>
public class SkillTypeData : DataBase.DataBasis
{
	public int logic_skill_id;
	public SkillCategory category;
	public int intensity_percent;
	public int priority;
	public bool is_base;
}
