/// <summary>
/// 試合計算の定数。key で引く。
/// </summary>
public class MatchConstantDataManager : DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>
{
	/// <summary>
	/// 無い key は defaultValue。
	/// </summary>
	public static float GetFloat(string key, float defaultValue)
	{
		return ContainsId(key) ? Get(key).floatValue : defaultValue;
	}
}
