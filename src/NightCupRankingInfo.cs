/// <summary>
/// ナイトカップの順位表の 1 人分。順位は並び順。
/// </summary>
[JsonSerializable]
public class NightCupRankingInfo
{
	public string user_name;
	public int point;
}
