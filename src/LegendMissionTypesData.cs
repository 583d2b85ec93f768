/// <summary>
/// レジェンドミッションの種類の行。1000 + フォーメーション ID はそのフォーメーションで出る、
/// 1100 + コストはコストの上限。
/// </summary>
public class LegendMissionTypesData : DataBase.DataBasis
{
	public int id;
	public string text;
}
