/// <summary>
/// 小物。
/// </summary>
public static class Utility
{
	/// <summary>
	/// 型ごとの鍵で値を Xor する。二度かけると元に戻る (改ざん検出用の写しに使う)。
	/// </summary>
	public static int Xor(int value, System.Type type)
	{
		int key = 0;
		foreach (char c in type.FullName) {
			key = key * 31 + c;
		}
		return value ^ key;
	}
}
