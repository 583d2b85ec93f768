/// <summary>
/// 設定。機能の有効・無効をゲーム定数から読む。
/// </summary>
public class Settings
{
	private static Settings instance;

	public static Settings Instance {
		get {
			if (instance == null) {
				instance = new Settings();
			}
			return instance;
		}
	}

	/// <summary>
	/// ゲーム定数 key が 1 以上なら有効。定数が無ければ defaultValue。
	/// </summary>
	public bool IsEnableOnGameConstant(string key, bool defaultValue)
	{
		if (!GameConstantDataManager.ContainsId(key)) {
			return defaultValue;
		}
		return GameConstantDataManager.Get(key).intValue > 0;
	}
}
