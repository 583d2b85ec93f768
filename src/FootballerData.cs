/// <summary>
/// サーバーへ送る選手の能力。
/// </summary>
[JsonSerializable]
public class FootballerData
{
	/// <summary>
	/// Public fields only; every value, including currectUsedPoint and calculatePoint, is whatever
	/// the caller fills in before sending.
	/// </summary>
	public long user_footballer_id;
	public int footballer_id;
	public int footballer_type;
	public int kick;
	public int heading;
	public int finish;
	public int assist;
	public int control;
	public int defense;
	public int speed;
	public int toughness;
	public int stamina;
	public int strategy;
	public int level;
	public int currectUsedPoint;
	public int calculatePoint;
}
