/*
 * Lazily creates a single DialogManager on a new GameObject that survives scene loads, and builds
 * each dialog on its own new GameObject with a SystemDialog. A positive delay defers the same call
 * through a coroutine on this manager. Callers pair AddNetworkAccess with SubNetworkAccess to keep
 * a count of network accesses in progress.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ダイアログを出す。シーンをまたいで残る。通信中の数も数える (通信中表示)。
/// </summary>
public class DialogManager : MonoBehaviour
{
	private static DialogManager instance;

	private int networkAccessCount;

	public static DialogManager Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("DialogManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DialogManager>();
			}
			return instance;
		}
	}

	public bool IsNetworkAccess {
		get { return networkAccessCount > 0; }
	}

	public void AddNetworkAccess()
	{
		networkAccessCount++;
	}

	public void SubNetworkAccess()
	{
		// The count is not clamped, so IsNetworkAccess is true only while additions outnumber
		// subtractions.
		networkAccessCount--;
	}

	/// <summary>
	/// メッセージダイアログを delay 秒後に出す。閉じると callback に結果が渡る。id (呼び出し側の番号) を読むものは無い。
	/// </summary>
	public void CallAppliDialog(string message, SystemDialog.AppearanceType appearanceType, SystemDialog.ButtonType buttonType, Dialog.Callback callback = null, float delay = 0f, int id = -1)
	{
		if (delay > 0f) {
			StartCoroutine(CallAppliDialogDelay(message, appearanceType, buttonType, callback, delay));
			return;
		}
		GameObject go = new GameObject("Dialog");
		go.AddComponent<SystemDialog>().Setup(message, appearanceType, buttonType, callback);
	}

	private IEnumerator CallAppliDialogDelay(string message, SystemDialog.AppearanceType appearanceType, SystemDialog.ButtonType buttonType, Dialog.Callback callback, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Passes no delay, so the dialog opens at once.
		CallAppliDialog(message, appearanceType, buttonType, callback);
	}
}
