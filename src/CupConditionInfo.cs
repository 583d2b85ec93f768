/*
 * Parses a value such as "3:1:2,5:0:1" into a map from condition key to inclusive count range, so
 * key 3 gets 1 to 2 and key 5 gets 0 to 1.
 */
using System.Collections.Generic;

/// <summary>
/// カップ戦の条件。ゲーム定数 CUP_CONDITION_LIMIT_n の値 "条件:下限:上限,…" を条件ごとに持つ。
/// 条件は登録選手のレア度 (Team.GetUserCupCondition の数え方)。
/// </summary>
public class CupConditionInfo
{
	public Dictionary<int, CupConditionDetail> cupConditionInfo = new Dictionary<int, CupConditionDetail>();

	public CupConditionInfo(string constantValue)
	{
		foreach (string condition in constantValue.Split(',')) {
			string[] values = condition.Split(':');
			CupConditionDetail detail = new CupConditionDetail();
			detail.min_number = int.Parse(values[1]);
			detail.max_number = int.Parse(values[2]);
			// A repeated key keeps the last range, and empty or malformed input throws.
			cupConditionInfo[int.Parse(values[0])] = detail;
		}
	}
}
