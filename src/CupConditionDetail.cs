/// <summary>
/// カップ戦の条件一つ: 条件に当たる選手の数の下限と上限 (どちらも含む)。
/// </summary>
public class CupConditionDetail
{
	public int min_number;
	public int max_number;
}
