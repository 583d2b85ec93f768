/// <summary>
/// レジェンドミッションの表示文言。key で引く。
/// </summary>
public class LegendTextDataManager : DataBase.ManagerBase<LegendTextDataManager, LegendTextData>
{
	/// <summary>
	/// key の文言。無ければ key そのもの。
	/// </summary>
	public static string Change(string key)
	{
		LegendTextData data = Get(key);
		return data != null ? data.text : key;
	}
}
