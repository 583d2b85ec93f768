using UnityEngine;

/// <summary>
/// チュートリアル2 (ミッションパネル) の演出。PREFAB_PATH のプレハブを置いて使い、OK で閉じると
/// Callback に結果 (1 OK) が渡る。呼んだ側がこのオブジェクトを破棄する。
/// </summary>
public class Tutorial2Scene : MonoBehaviour
{
	public const string PREFAB_PATH = "Prefabs/Tutorial2/Tutorial2Scene";

	public const int RESULT_OK = 1;

	public delegate void Callback(int _result);

	public Label messageLabel;

	private Callback callback;

	/// <summary>
	/// ミッションパネルの説明を出す。
	/// </summary>
	public void StartScene(Callback _callback)
	{
		callback = _callback;
		messageLabel.Text = TextDataManager.Change("T2_MESSAGE_START");
	}

	/// <summary>
	/// ミッション mission のクリア演出を出す。
	/// </summary>
	public void StartClearAction(int mission, Callback _callback)
	{
		callback = _callback;
		messageLabel.Text = string.Format(TextDataManager.Change("T2_MESSAGE_MISSION_CLEAR"), mission);
	}

	private void OnClickOk()
	{
		if (callback != null) {
			callback(RESULT_OK);
		}
	}
}
