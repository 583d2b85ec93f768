/*
 * Looks up skill-type rows by scanning Instance.datas in order, so the first row with a logic
 * skill id decides its category and base flag. GetDataByLogicSkillId first resolves a skill's
 * category and then collects every row of that category. An unknown skill gives
 * SkillCategory.NULL, and that in turn gives null.
 */
using System.Collections.Generic;

/// <summary>
/// 特技の系統。
/// </summary>
public class SkillTypeDataManager : DataBase.ManagerBase<SkillTypeDataManager, SkillTypeData>
{
	/// <summary>
	/// 特技の系統。無ければ NULL。
	/// </summary>
	public static SkillCategory GetSkillCategory(int logicSkillId)
	{
		foreach (SkillTypeData data in Instance.datas) {
			if (data.logic_skill_id == logicSkillId) {
				return data.category;
			}
		}
		return SkillCategory.NULL;
	}

	/// <summary>
	/// 特技と同じ系統の行。無ければ null。
	/// </summary>
	public static SkillTypeData[] GetDataByLogicSkillId(int logicSkillId)
	{
		SkillCategory category = GetSkillCategory(logicSkillId);
		// The empty exclusion array keeps the queried skill itself in the result.
		return category == SkillCategory.NULL ? null : GetDataByCategoryId(category, new int[0]);
	}

	/// <summary>
	/// 系統の行から除く特技を除いたもの。無ければ null。
	/// </summary>
	public static SkillTypeData[] GetDataByCategoryId(SkillCategory category, int[] exceptedLogicSkillIds)
	{
		var list = new List<SkillTypeData>();
		foreach (SkillTypeData data in Instance.datas) {
			// Unlike the skill group lookup, exceptedLogicSkillIds must not be null, because
			// Array.IndexOf throws on a null array.
			if (data.category == category && System.Array.IndexOf(exceptedLogicSkillIds, data.logic_skill_id) < 0) {
				list.Add(data);
			}
		}
		return list.Count > 0 ? list.ToArray() : null;
	}

	public static bool IsBaseSkill(int logicSkillId)
	{
		foreach (SkillTypeData data in Instance.datas) {
			if (data.logic_skill_id == logicSkillId) {
				return data.is_base;
			}
		}
		return false;
	}
}
