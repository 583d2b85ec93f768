/// <summary>
/// ショップ画面。メニューバーから移るときに開くページの指示 (delivery flag)。
/// </summary>
public static class ShopScene
{
	/// <summary>
	/// BFB ポイントの購入ページを開く。
	/// </summary>
	public const int DELIVERY_FLAG_BUY_BFB_POINTS = 1;
}
