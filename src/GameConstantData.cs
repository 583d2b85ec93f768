/// <summary>
/// ゲーム定数の行。値は文字列で持ち、数値としても読める。
/// </summary>
public class GameConstantData : DataBase.DataBasis
{
	public string key;
	public string value;

	/// <summary>
	/// Truncates longValue to int, so numbers beyond the int range wrap.
	/// </summary>
	public int intValue {
		get { return (int)longValue; }
	}

	public long longValue {
		get {
			long result;
			// Text that is not a number reads as 0. For example, "12" gives 12 and "abc" gives 0.
			return long.TryParse(value, out result) ? result : 0;
		}
	}

	public string stringValue {
		get { return value; }
	}
}
