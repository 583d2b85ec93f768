/*
 * Scans every skill group row linearly and keeps those of one category that are not listed as
 * excluded. A null exclusion list keeps the whole category, and an empty result is returned as
 * null rather than an empty array.
 */
using System.Collections.Generic;

/// <summary>
/// 特技グループ。
/// </summary>
public class SkillGroupDataManager : DataBase.ManagerBase<SkillGroupDataManager, SkillGroupData>
{
	/// <summary>
	/// グループの行から除く特技 (null なら無し) を除いたもの。無ければ null。
	/// </summary>
	public static SkillGroupData[] GetDataByCategoryId(SkillGroupCategory category, int[] exceptedLogicSkillIds)
	{
		var list = new List<SkillGroupData>();
		foreach (SkillGroupData data in Instance.datas) {
			if (data.category == category && (exceptedLogicSkillIds == null || System.Array.IndexOf(exceptedLogicSkillIds, data.logic_skill_id) < 0)) {
				list.Add(data);
			}
		}
		return list.Count > 0 ? list.ToArray() : null;
	}
}
