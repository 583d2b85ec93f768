/// <summary>
/// 贈り物の選手の費用。選手の種類とレアリティで引く。
/// </summary>
public class FootballersPresentCostDataManager : DataBase.ManagerBase<FootballersPresentCostDataManager, FootballersPresentCostData>
{
	/// <summary>
	/// 無ければ null。
	/// </summary>
	public static FootballersPresentCostData Get(int footballerType, int rarity)
	{
		// A linear scan in master order: the first row matching both type and rarity wins, so a
		// later duplicate pair is never returned.
		foreach (FootballersPresentCostData data in Instance.datas) {
			if (data.footballer_type == footballerType && data.rarity_id == rarity) {
				return data;
			}
		}
		return null;
	}
}
