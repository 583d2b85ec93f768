/// <summary>
/// 選手のポジション。1 から始まり、PlayerGetScene のポジションアイコンはこの順で並ぶ。
/// </summary>
public enum FootballerPositionType
{
	FW = 1,
	MF = 2,
	DF = 3,
	GK = 4
}
