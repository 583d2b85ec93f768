/// <summary>
/// メモリ関係。
/// </summary>
public static class MemoryUtility
{
	/// <summary>
	/// ガベージコレクションを走らせる。
	/// </summary>
	public static void SystemGC()
	{
		System.GC.Collect();
	}
}
