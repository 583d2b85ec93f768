namespace LoadStatus
{
	/// <summary>
	/// 選手ガチャの履歴の行: いつ、どの選手が出て、どうなったか (gacha_result は
	/// MessagePlayGacha.Status)。
	/// </summary>
	[JsonSerializable]
	public class GatyaHistoryData
	{
		public int pc_footballer_id;
		public int gacha_result;
		/// <summary>"日付 時刻"</summary>
		public string created_at;
	}
}
