/// <summary>
/// 初回ログインからチュートリアルのガチャまでの操作を Flurry に送るイベント名とその値。
/// </summary>
public static class FirstLoginEvent
{
	/// <summary>
	/// The event name; the GACHA_* strings are its values, one for each step up to the tutorial
	/// gacha.
	/// </summary>
	public const string EVENT_NAME = "FirstLogin";
	public const string GACHA_BFB_POINT_GACHA = "GachaBfbPointGacha";
	public const string GACHA_GACHA_BUTTON = "GachaGachaButton";
	public const string GACHA_TOUCH_SCREEN = "GachaTouchScreen";
	public const string GACHA_SKIP = "GachaSkip";
}
