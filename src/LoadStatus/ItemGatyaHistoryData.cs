namespace LoadStatus
{
	/// <summary>
	/// アイテムガチャの履歴の行: アイテムガチャ item_gacha_id の当たり item_gacha_reward_id で
	/// item_id を item_count 個もらった。
	/// </summary>
	[JsonSerializable]
	public class ItemGatyaHistoryData
	{
		public int id;
		public int item_id;
		public int item_count;
		public int item_gacha_id;
		public int item_gacha_reward_id;
		/// <summary>"日付 時刻"</summary>
		public string created_at;
	}
}
