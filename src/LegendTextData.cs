/// <summary>
/// レジェンドミッションの表示文言の行。
/// </summary>
public class LegendTextData : DataBase.DataBasis
{
	public string key;
	public string text;
}
