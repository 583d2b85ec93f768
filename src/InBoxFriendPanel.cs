/*
 * Lists friends so that a box gift can be sent to one of them. SetUpFriendPanel stores the gift
 * and fills the scroll list from a friendships request. A selected row leads to a confirm dialog,
 * and a yes sends the gift. After the sent notice, InBoxScene is told to run ClickInboxTab.
 * initialize must run before any selection, because it wires up the select hook.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

/// <summary>
/// 選手を贈るフレンドを選ぶパネル。行を選ぶと確認のうえ贈り、贈り物リストに戻る。
/// </summary>
public class InBoxFriendPanel : MonoBehaviour
{
	public UIScrollList mFriendScrollList;
	public GameObject mListItemPrefab;

	private InBoxScene mInBoxScene;
	private MessageGetUserBoxItems.InBoxItemData mItemData;
	/// <summary>
	/// Rows are added in this list's order, so the clicked row's Index picks the friend.
	/// </summary>
	private List<MessageGetFriendships.FriendData> mFriends = new List<MessageGetFriendships.FriendData>();

	public void initialize(InBoxScene inBoxScene)
	{
		mInBoxScene = inBoxScene;
		// The scroll list calls OnSelectFriend by name on this component.
		mFriendScrollList.scriptWithMethodToInvoke = this;
		mFriendScrollList.methodToInvokeOnSelect = "OnSelectFriend";
	}

	/// <summary>
	/// 贈る選手を受け、フレンドを取得して並べる。
	/// </summary>
	public void SetUpFriendPanel(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mItemData = itemData;
		// Old rows are cleared before the request, so a failed request leaves the list empty.
		mFriendScrollList.ClearList(true);
		new MessageGetFriendships(message => {
			if (!message.IsSuccess) {
				return false;
			}
			mFriends = ((MessageGetFriendships)message).Friends;
			foreach (MessageGetFriendships.FriendData friend in mFriends) {
				GameObject go = Instantiate(mListItemPrefab) as GameObject;
				mFriendScrollList.AddItem(go);
				go.GetComponent<Label>().Text = friend.name;
			}
			return true;
		}).Send();
	}

	private void OnSelectFriend()
	{
		MessageGetFriendships.FriendData friend = mFriends[mFriendScrollList.LastClickedControl.Index];
		string name = mItemData.name;
		// Footballer gifts show the master name instead of the gift's own name.
		if (mItemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER) {
			name = PcFootballerDataManager.Get(mItemData.target_id).name;
		}
		DialogManager.Instance.CallAppliDialog(
			string.Format(TextDataManager.Change("C_INBOX_MESSAGE_GIFT_CONFIRM"), name, friend.name),
			SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo,
			(dialog, result) => {
				if (result == Dialog.RESULT_YES) {
					sendGift(friend, name);
				}
			});
	}

	private void sendGift(MessageGetFriendships.FriendData friend, string name)
	{
		// Sends the gift's box id and the friend's user id. On failure no dialog appears and the
		// scene is not told.
		new MessageSendGiftFromUserBox(message => {
			if (!message.IsSuccess) {
				return false;
			}
			// 贈り物リストに戻って取り直す
			DialogManager.Instance.CallAppliDialog(
				string.Format(TextDataManager.Change("C_INBOX_MESSAGE_GIFT_SENT"), name, friend.name),
				SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
				(dialog, result) => mInBoxScene.SendMessage("ClickInboxTab"));
			return true;
		}, mItemData.id, friend.user_id).Send();
	}
}
