/// <summary>
/// ユーザーのチーム編成。サーバーの user_team をフィールド名で受ける。
/// </summary>
[JsonSerializable]
public class TeamData
{
	public int formation_id;
	public long captain_user_footballer_id;
	public long star_player_user_footballer_id;
	/// <summary>フィールドプレイヤーの所持選手 ID (ポジション順)</summary>
	public long[] fieldPlayers = new long[0];
	/// <summary>GK の所持選手 ID</summary>
	public long goalKeeper;
	/// <summary>控えの所持選手 ID</summary>
	public long[] subPlayers = new long[0];

	/// <summary>
	/// サーバーの編成 (param) を画面で使う形 (work) にする。ここでは編成はフィールドのまま使うので、
	/// 変えるものは無い。
	/// </summary>
	public void ParamToWork(bool _isSave)
	{
	}

	public TeamData SetTest()
	{
		formation_id = 1;
		return this;
	}
}
