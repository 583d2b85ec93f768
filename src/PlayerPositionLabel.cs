/// <summary>
/// 選手の位置番号の区切り。0-9 がピッチ、控え、その後ろがリザーブ。
/// </summary>
public static class PlayerPositionLabel
{
	public const int INDEX_START_BENCH = 10;
	/// <summary>
	/// Reserves start right after the SUB_PLAYER_NUM bench slots; for example, with 5 subs they
	/// start at 15.
	/// </summary>
	public const int INDEX_START_RESERVER = INDEX_START_BENCH + TeamManager.SUB_PLAYER_NUM;
}
