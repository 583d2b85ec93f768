/// <summary>
/// ナイトカップの開催の行。
/// </summary>
public class NightCupScheduleData : DataBase.DataBasis
{
	public int id;
	/// <summary>
	/// 表示するナイトカップの番号。フォーメーション制限・条件の定数名に付く。
	/// </summary>
	public int disp_night_cup_number;
	public int max_legend;
}
