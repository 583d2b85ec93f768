/// <summary>
/// サーバーへ送る選手のポジションボーナス。*_original は改ざん検査用の控えから戻した値。
/// </summary>
[JsonSerializable]
public class FootballerBonusData
{
	/// <summary>
	/// A long, unlike footballer_id, so it can hold values outside the int range.
	/// </summary>
	public long user_footballer_id;
	public int footballer_id;
	public int footballer_type;
	public int level;
	public int position_type;
	public int shot_bonus;
	/// <summary>
	/// Each *_original holds the restored copy of the field just above it, so both values are sent
	/// together and can be compared.
	/// </summary>
	public int shot_bonus_original;
	public int header_bonus;
	public int header_bonus_original;
	public int agility_bonus;
	public int agility_bonus_original;
	public int assist_bonus;
	public int assist_bonus_original;
	public int control_bonus;
	public int control_bonus_original;
	public int defense_bonus;
	public int defense_bonus_original;
	public int speed_bonus;
	public int speed_bonus_original;
	public int toughness_bonus;
	public int toughness_bonus_original;
	public int stamina_bonus;
	public int stamina_bonus_original;
	public int bonus_total;
	public int bonus_total_original;
}
