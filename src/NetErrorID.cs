/// <summary>
/// ネットワーク結果ID
/// </summary>
public class NetErrorID {
	/// <summary>
	/// 正常終了
	/// </summary>
	public const int SUCCESS = 0;
	/// <summary>
	/// コネクト失敗
	/// </summary>
	public const int CONNECT = 1;
	/// <summary>
	/// タイムアウト
	/// </summary>
	public const int TIME_OUT = 2;
}
