/// <summary>
/// サーバーに繋がずにテストデータで動かすかどうか。製品では常に false。
/// </summary>
public static class NetworkTest
{
	public static bool IsTest { get { return false; } }
}
