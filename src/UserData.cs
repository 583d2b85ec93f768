using System.Collections.Generic;

/// <summary>
/// ユーザーの状態。サーバーの user をフィールド名で受ける。
/// </summary>
[JsonSerializable]
public class UserData
{
	public long id;
	/// <summary>クラブマネー</summary>
	public long game_point;
	/// <summary>BFB ポイント (課金)</summary>
	public int Money;
	/// <summary>フレンドポイント</summary>
	public int greeting_point;
	/// <summary>チュートリアルの段階</summary>
	public TutorialState tutorial;
	/// <summary>所持アイテムの個数 (アイテム ID → 個数)</summary>
	public Dictionary<int, int> item_stacks = new Dictionary<int, int>();
	public int league_id;
	/// <summary>クラブのレベル</summary>
	public int club_level;
	/// <summary>ホームタウンスタジアムのレベル</summary>
	public int home_town_stadium_level;
	public UniformAvatarInfomation field_uniform;
	public UniformAvatarInfomation keeper_uniform;
	/// <summary>チュートリアル2 (ミッションパネル)</summary>
	public Tutorial2Data tutorial2 = new Tutorial2Data();
	/// <summary>贈り物ボックスの数</summary>
	public int user_box_cnt;
	/// <summary>招待した友達の数</summary>
	public int friend_invited_count;

	public UserData SetTest()
	{
		id = 1;
		return this;
	}
}
