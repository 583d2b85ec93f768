/// <summary>
/// GK。
/// </summary>
public class GoalKeeper : Player
{
	public int Defense;
	public int Toughness;
	public int Jump;
	public int Saving;
}
