/// <summary>
/// Flurry に送るイベントの引数名。
/// </summary>
public static class FlurryEvent
{
	public const string PARAMETER_KEY = "action";
}
