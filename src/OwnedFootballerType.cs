/// <summary>
/// 所持選手の種類。Pc は選手マスターの選手、Barcode はバーコードから作った選手。
/// </summary>
public enum OwnedFootballerType
{
	Pc = 1,
	Barcode = 2,
}
