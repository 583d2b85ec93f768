/// <summary>
/// 試合計算の定数の行。
/// </summary>
public class MatchConstantData : DataBase.DataBasis
{
	public string key;
	public float value;

	public float floatValue {
		get { return value; }
	}

	public int intValue {
		// The cast truncates toward zero: 2.9 gives 2, and -2.9 gives -2.
		get { return (int)value; }
	}
}
