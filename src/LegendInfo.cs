/// <summary>
/// ユーザーのレジェンドミッションの進み具合。
/// </summary>
public class LegendInfo
{
	/// <summary>今挑んでいるサークル</summary>
	public int circle_now;
	/// <summary>今挑んでいるステージ</summary>
	public int stage_now;

	public int GetNowCircleId()
	{
		return circle_now;
	}
}
