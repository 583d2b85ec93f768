/// <summary>
/// 系統をまたぐ特技グループの行。limit_finish_patterns のフィニッシュパターンでは効かない。
/// </summary>
public class SkillGroupData : DataBase.DataBasis
{
	public SkillGroupCategory category;
	public int logic_skill_id;
	public int priority;
	public int[] limit_finish_patterns;

	/// <summary>
	/// A null limit_finish_patterns means no finish pattern is excluded. A listed pattern id gives
	/// true however often it appears.
	/// </summary>
	public bool IsLimitFinishPattern(int finishPatternId)
	{
		return limit_finish_patterns != null && System.Array.IndexOf(limit_finish_patterns, finishPatternId) >= 0;
	}
}
