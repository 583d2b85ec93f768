/// <summary>
/// ポジションボーナスの行。id と position_id はボーナス種別 + 段階 * 100。
/// 各値は能力ごとのボーナス率。
/// </summary>
public class PositionBonusData : DataBase.DataBasis
{
	public int id;
	public int position_id;
	public float heading;
	public float kick;
	public float speed;
	public float toughness;
	public float assist;
	public float control;
	public float defense;
	public float finish;
	public float stamina;
	public string description;
}
