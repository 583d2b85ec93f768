/// <summary>
/// XorObfus の鍵の種類。
/// </summary>
public enum XorKey
{
	Bonus,
	Common,
	Owned,
}
