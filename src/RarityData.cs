/// <summary>
/// レア度の行。id が星の数。
/// </summary>
public class RarityData : DataBase.DataBasis
{
	public int id;
	public string name;
}
