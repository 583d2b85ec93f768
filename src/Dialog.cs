using UnityEngine;

/// <summary>
/// ダイアログの基底。ボタンで閉じ、押されたボタンの結果 (はい・OK は 1、いいえは 0) を Callback に渡す。
/// </summary>
public class Dialog : MonoBehaviour
{
	public delegate void Callback(Dialog dialog, int result);

	public const int RESULT_NO = 0;
	public const int RESULT_YES = 1;

	public string message = "";

	protected Callback callback;

	public void Close(int result)
	{
		Destroy(gameObject);
		if (callback != null) {
			callback(this, result);
		}
	}
}
