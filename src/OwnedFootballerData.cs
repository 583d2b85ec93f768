/// <summary>
/// ユーザーが所持する選手。サーバーの user_footballers の要素をフィールド名で受ける。
/// </summary>
[JsonSerializable]
public class OwnedFootballerData
{
	/// <summary>所持選手 ID</summary>
	public long id;
	/// <summary>選手マスターの ID</summary>
	public int footballer_id;
	public int level;
	public int levelMax;
	/// <summary>未割り振りのボーナスポイント</summary>
	public int bonus_point;
	public int skill_id1;
	public int skill_id2;
	public int skill_id3;
	public OwnedFootballerType footballer_type;
	/// <summary>1 のときレベル上限を超えている (石で上限を上げた)</summary>
	public int is_extra_level;
	/// <summary>今の能力値</summary>
	public DynamicFootballerData dynamicData;
	/// <summary>選手マスターの共通項目 (名前・ポジション・国籍)</summary>
	public CommonFootballerData commonData;

	/// <summary>選手マスターの行 (PC 選手のとき)</summary>
	public PcFootballerData pcData {
		get { return PcFootballerDataManager.Get(footballer_id); }
	}

	/// <summary>
	/// 自分のチームの選手として使えるようにする: 選手マスターの共通項目が届いていなければマスターから入れる。
	/// </summary>
	public void SetupMyTeam()
	{
		if (commonData == null) {
			commonData = PcFootballerDataManager.Get(footballer_id);
		}
	}
}
