/// <summary>
/// 表示文言。key で引く。
/// </summary>
public class TextDataManager : DataBase.ManagerBase<TextDataManager, TextData>
{
	/// <summary>
	/// key の文言。無ければ key そのもの。
	/// </summary>
	public static string Change(string key)
	{
		TextData data = Get(key);
		return data != null ? data.text : key;
	}
}
