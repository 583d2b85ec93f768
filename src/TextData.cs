/// <summary>
/// 表示文言の行。
/// </summary>
public class TextData : DataBase.DataBasis
{
	public string key;
	public string text;
}
