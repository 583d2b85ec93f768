using System.Collections.Generic;
using UnityEngine;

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
		public T Value { get; private set; }

		public void UpdateData(T value)
		{
			Value = value;
		}
	}

	public static readonly Data<global::UserData> UserData = new Data<global::UserData>();
	public static readonly Data<global::TeamData> TeamData = new Data<global::TeamData>();
	public static readonly Data<Dictionary<long, global::OwnedFootballerData>> OwnedFootballerData = new Data<Dictionary<long, global::OwnedFootballerData>>();

	/// <summary>
	/// 演出などが終わって戻るときの BGM。
	/// </summary>
	public static string DEFAULT_BGM_PLAY = "01_menu";

	/// <summary>
	/// 子孫すべての active を active にする (Unity 4 の SetActiveRecursively と組で使う)。
	/// </summary>
	public static void DeactivateChildren(GameObject go, bool active = true)
	{
		foreach (Transform child in go.transform) {
			DeactivateChildren(child.gameObject, active);
			child.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// 画面を移る。_isReload なら今の画面でも読み直す。
	/// </summary>
	public static void GotoScene(GameScene scene, bool _isReload = false)
	{
		if (!_isReload && Application.loadedLevelName == scene.ToString()) {
			return;
		}
		Application.LoadLevel(scene.ToString());
	}

	/// <summary>
	/// メニューバーから画面を移る。deliveryFlag は移り先の画面 (ショップ) が開くページの指示で、
	/// その画面はここには無い。
	/// </summary>
	public static void GotoSceneFromMenuBar(GameScene scene, int deliveryFlag)
	{
		GotoScene(scene);
	}
}
