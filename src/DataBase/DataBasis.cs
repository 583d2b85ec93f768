namespace DataBase
{
	/// <summary>
	/// マスターデータや送信データの行の基底。
	/// </summary>
	[System.Serializable]
	public class DataBasis
	{
	}
}
