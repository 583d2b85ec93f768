/*
 * Shows the history of received gifts. setup clears the list and requests the entries only when
 * _isRequest is set. The callback adds one label row per entry: name, count and the date formatted
 * with INBOX_LABEL_DATE_FORMAT.
 */
using Network;
using UnityEngine;

/// <summary>
/// 受け取り履歴のパネル。行は受け取ったものと日時。
/// </summary>
public class InBoxHistoryListPanel : MonoBehaviour
{
	public UIScrollList mHistoryScrollList;
	public GameObject mListItemPrefab;

	public void initialize(InBoxScene inBoxScene)
	{
	}

	/// <summary>
	/// _isRequest ならサーバーから取り直して表示する。
	/// </summary>
	public void setup(bool _isRequest)
	{
		// Without _isRequest, the rows already shown stay as they are.
		if (_isRequest) {
			mHistoryScrollList.ClearList(true);
			new MessageGetUserBoxHistoryItems(callbackHistories, Command.GetUserBoxHistoryItems).Send();
		}
	}

	private bool callbackHistories(Message message)
	{
		if (!message.IsSuccess) {
			return false;
		}
		foreach (MessageGetUserBoxHistoryItems.HistoryData history in ((MessageGetUserBoxHistoryItems)message).Histories) {
			GameObject go = Instantiate(mListItemPrefab) as GameObject;
			mHistoryScrollList.AddItem(go);
			// created_at goes through DateTime.Parse, which throws on text it cannot read.
			go.GetComponent<Label>().Text = history.name + " x" + history.cnt + " " + InBoxScene.getFormatedText(InBoxScene.INBOX_LABEL_DATE_FORMAT, System.DateTime.Parse(history.created_at));
		}
		return true;
	}
}
