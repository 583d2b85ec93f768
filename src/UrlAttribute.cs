/// <summary>
/// Network.Command の各要素が送信先とするサーバーのパス。
/// </summary>
public class UrlAttribute : LabelAttributeBase
{
	public UrlAttribute(string url) : base(url) { }
}
