/// <summary>
/// ナイトカップの試合結果 1 試合分。
/// </summary>
[JsonSerializable]
public class NightCupResultInfo
{
	public string opponent_name;
	public int score;
	public int opponent_score;
}
