/*
 * Shows the history of sent gifts. setup clears the list and requests the entries only when
 * _isRequest is set. Each row shows the gift, the friend it went to, and the date formatted with
 * INBOX_LABEL_DATE_FORMAT.
 */
using Network;
using UnityEngine;

/// <summary>
/// 贈った履歴のパネル。行は贈ったもの、贈り先のフレンドと日時。
/// </summary>
public class InBoxSendHistoryListPanel : MonoBehaviour
{
	public UIScrollList mSendHistoryScrollList;
	public GameObject mListItemPrefab;

	public void initialize(InBoxScene inBoxScene)
	{
	}

	/// <summary>
	/// _isRequest ならサーバーから取り直して表示する。
	/// </summary>
	public void setup(bool _isRequest)
	{
		if (_isRequest) {
			mSendHistoryScrollList.ClearList(true);
			// Uses the same message type as the received history, but with the
			// GetUserBoxSendHistoryItems command.
			new MessageGetUserBoxHistoryItems(callbackHistories, Command.GetUserBoxSendHistoryItems).Send();
		}
	}

	private bool callbackHistories(Message message)
	{
		if (!message.IsSuccess) {
			return false;
		}
		foreach (MessageGetUserBoxHistoryItems.HistoryData history in ((MessageGetUserBoxHistoryItems)message).Histories) {
			GameObject go = Instantiate(mListItemPrefab) as GameObject;
			mSendHistoryScrollList.AddItem(go);
			// Reads as item name, an arrow, the receiving friend's user_name, then the date.
			go.GetComponent<Label>().Text = history.name + " -> " + history.user_name + " " + InBoxScene.getFormatedText(InBoxScene.INBOX_LABEL_DATE_FORMAT, System.DateTime.Parse(history.created_at));
		}
		return true;
	}
}
