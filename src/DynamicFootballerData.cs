/// <summary>
/// 所持選手の今の能力値。
/// </summary>
public class DynamicFootballerData
{
	/// <summary>
	/// Public fields with no range checks hold whatever the caller sets.
	/// </summary>
	public int heading;
	public int kick;
	public int speed;
	public int toughness;
	public int assist;
	public int control;
	public int defense;
	public int finish;
	public int stamina;
	public int strategy;
}
