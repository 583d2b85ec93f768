/// <summary>
/// 贈り物の選手の費用の行。footballer_type は 1 PC、2 バーコード。
/// receive_cost は受け取るときに払うクラブマネー、present_sale_price は売ったときのクラブマネー。
/// </summary>
public class FootballersPresentCostData : DataBase.DataBasis
{
	public int id;
	public int footballer_type;
	public int rarity_id;
	public int receive_cost;
	public int present_sale_price;
}
