/*
 * Holds the client's copy of server state in static Data<T> holders that any scene reads through
 * Value, along with flags and helpers that use them. FetchUserState requests the user and then the
 * team, and it replaces UserData, TeamData and OwnedFootballerData only when both succeed.
 * GotoScene uses it to reload. HaveItemStack and IncItemStack send friend-point items to
 * greeting_point instead of item_stacks. Instance lazily creates one GameObject that persists
 * across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayerAvatar;

/// <summary>
/// ゲーム全体の状態。サーバーから受けたユーザー・チーム・所持選手を Value で持つ。
/// </summary>
public class GameStateManager : MonoBehaviour
{
	/// <summary>
	/// 値の入れ物。UpdateData で差し替える。
	/// </summary>
	public class Data<T>
	{
		/// <summary>
		/// The private setter means only UpdateData replaces Value, and Value stays null until the
		/// first update.
		/// </summary>
		public T Value { get; private set; }

		public void UpdateData(T value)
		{
			Value = value;
		}
	}

	/// <summary>
	/// Every holder starts out null, so readers such as HaveItemStack and IncItemStack check for a
	/// missing user.
	/// </summary>
	public static readonly Data<global::UserData> UserData = new Data<global::UserData>();
	public static readonly Data<global::TeamData> TeamData = new Data<global::TeamData>();
	/// <summary>
	/// Keyed by footballer id; InBoxMessenger adds or replaces entries under footballer.id.
	/// </summary>
	public static readonly Data<Dictionary<long, global::OwnedFootballerData>> OwnedFootballerData = new Data<Dictionary<long, global::OwnedFootballerData>>();
	public static readonly Data<global::LegendInfo> LegendInfo = new Data<global::LegendInfo>();
	/// <summary>
	/// レジェンドミッション用のチーム編成 (SaveLegendTeamData で保存したもの)。
	/// </summary>
	public static readonly Data<global::TeamData> LegendTeamData = new Data<global::TeamData>();

	/// <summary>
	/// 試合を始めたところか。
	/// </summary>
	public static bool IsStartGame { get; set; }

	/// <summary>
	/// レジェンドミッション用のチーム編成を手元に保存する。
	/// </summary>
	public static void SaveLegendTeamData(global::TeamData team)
	{
		LegendTeamData.UpdateData(team);
	}

	/// <summary>
	/// ガチャ画面を開いたら、すぐ BFB ポイントのショップへ移る。
	/// </summary>
	public static bool m_jumpToBFBPointShop = false;

	/// <summary>
	/// 初回ボーナスを受け取る前 (贈り物ボックスのチュートリアル中)。
	/// </summary>
	public static bool IsFirstBonus = false;

	private static GameStateManager instance;

	/// <summary>
	/// シーンをまたいで残る一つ。
	/// </summary>
	public static GameStateManager Instance {
		get {
			// Created on first access and kept alive through scene loads by DontDestroyOnLoad.
			if (instance == null) {
				GameObject go = new GameObject("GameStateManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GameStateManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// メニューバーのバッジ (贈り物ボックスの数)。
	/// </summary>
	public static void SetInboxNum(int count)
	{
	}

	/// <summary>
	/// メニューバーのバッジ (招待した友達の数)。
	/// </summary>
	public static void SetInvitedNum(int count)
	{
	}

	/// <summary>
	/// 画面をフルスクリーン表示にするか。
	/// </summary>
	public static void SetUseFullScreen(bool use)
	{
	}

	/// <summary>
	/// 所持しているアイテムの個数。フレンドポイントのアイテムはユーザーのフレンドポイント (greeting_point)。
	/// ユーザーがいなければ 0。
	/// </summary>
	public static int HaveItemStack(int itemId)
	{
		int count;
		global::UserData user = UserData.Value;
		// Friend points are stored on the user rather than in item_stacks, so they are read from
		// greeting_point.
		if (user != null && IsFriendPoint(itemId)) {
			return user.greeting_point;
		}
		// An item with no entry in item_stacks counts as 0.
		return user != null && user.item_stacks.TryGetValue(itemId, out count) ? count : 0;
	}

	public static void IncItemStack(int itemId, int count)
	{
		// With no user loaded, nothing changes.
		if (UserData.Value == null) {
			return;
		}
		if (IsFriendPoint(itemId)) {
			UserData.Value.greeting_point += count;
		}
		else {
			// Adds to the current count, so a missing entry starts from 0. DecItemStack passes a
			// negative count here to subtract, for example 3 + (-1) = 2.
			UserData.Value.item_stacks[itemId] = HaveItemStack(itemId) + count;
		}
	}

	static bool IsFriendPoint(int itemId)
	{
		// An unknown item id is never treated as a friend point.
		ItemData item = ItemDataManager.Get(itemId);
		return item != null && item.category_id == ItemCategoryId.FRIEND_POINT;
	}

	public static void DecItemStack(int itemId, int count)
	{
		IncItemStack(itemId, -count);
	}

	/// <summary>
	/// ユーザーのフィールドプレイヤー用ユニフォームの胴体テクスチャ (BodyPart 順。肌・背番号・貼らない部位は null)。
	/// </summary>
	public Texture[] GetFeildPlayerBodyTexture()
	{
		// UserData.Value must be set, because its field_uniform is read directly.
		return LoadBodyTexture(UserData.Value.field_uniform);
	}

	public Texture[] GetGoalKeeperBodyTexture()
	{
		return LoadBodyTexture(UserData.Value.keeper_uniform);
	}

	private static Texture[] LoadBodyTexture(UniformAvatarInfomation uniform)
	{
		// The array has one slot per BodyPart, and index i holds the texture for (BodyPart)i.
		var textures = new Texture[(int)BodyPart.Kind];
		for (int i = 0; i < textures.Length; i++) {
			BodyPart part = (BodyPart)i;
			// Skin and Number are skipped, as is any part whose material index for this uniform
			// type is negative; those slots stay null. A null uniform leaves every slot null.
			if (uniform != null && part != BodyPart.Skin && part != BodyPart.Number && part.GetMaterialIndex(uniform.type) >= 0) {
				// The part's name format is filled with the uniform's id and colour at the same
				// index, and the texture is loaded from Character/Textures/<part>/.
				string name = string.Format(part.GetNameFormat(uniform.type), uniform.ids[i], uniform.colors[i]);
				// A missing resource or one that is not a Texture gives null.
				textures[i] = Resources.Load("Character/Textures/" + part + "/" + name) as Texture;
			}
		}
		return textures;
	}

	/// <summary>
	/// 演出などが終わって戻るときの BGM。
	/// </summary>
	public static string DEFAULT_BGM_PLAY = "01_menu";

	/// <summary>
	/// 子孫すべての active を active にする (Unity 4 の SetActiveRecursively と組で使う)。
	/// </summary>
	public static void DeactivateChildren(GameObject go, bool active = true)
	{
		// Recurses before setting each child, so the whole subtree is set. go itself is left
		// unchanged.
		foreach (Transform child in go.transform) {
			DeactivateChildren(child.gameObject, active);
			child.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// 画面を移る。_isReload なら今の画面でも、ユーザーの状態をサーバーから受け直して (起動時と同じメッセージ) 読み直す。
	/// </summary>
	public static void GotoScene(GameScene scene, bool _isReload = false)
	{
		// A normal jump to the scene that is already loaded is ignored; a reload always goes
		// ahead.
		if (!_isReload && Application.loadedLevelName == scene.ToString()) {
			return;
		}
		if (_isReload) {
			// The scene loads after both replies arrive, whether or not they succeeded.
			FetchUserState((user, team) => Application.LoadLevel(scene.ToString()));
			return;
		}
		Application.LoadLevel(scene.ToString());
	}

	/// <summary>
	/// ユーザー・チーム・保有選手をサーバーから受け直す (起動時と読み直し)。両方受け取れたときだけ差し替え、
	/// 終わったら done に二つのメッセージを渡す。
	/// </summary>
	public static void FetchUserState(System.Action<Network.Message, Network.Message> done)
	{
		// The team request is sent only from inside the user reply, so the two requests run one
		// after the other.
		new Network.MessageGetUser(user => new Network.MessageGetUserTeam(team => {
			if (user.IsSuccess && team.IsSuccess) {
				UserData.UpdateData(((Network.MessageGetUser)user).UserData);
				TeamData.UpdateData(((Network.MessageGetUserTeam)team).TeamData);
				OwnedFootballerData.UpdateData(((Network.MessageGetUserTeam)team).OwnedFootballers);
			}
			done(user, team);
			return true;
		}).Send()).Send();
	}

	/// <summary>
	/// メニューバーから画面を移る。deliveryFlag は移り先の画面 (ショップ) が開くページの指示。
	/// </summary>
	public static void GotoSceneFromMenuBar(GameScene scene, int deliveryFlag)
	{
		GotoScene(scene);
	}
}
