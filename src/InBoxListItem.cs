/*
 * One inbox row that passes its receive, sell and gift clicks to InBoxScene along with its gift.
 * setup must run first to set both.
 */
using Network;
using UnityEngine;

/// <summary>
/// 贈り物リストの 1 行。受け取りボタン (mButton) と、選手なら売却・贈るボタン。
/// </summary>
public class InBoxListItem : MonoBehaviour
{
	public Label mNameLabel;
	public UIButton mButton;
	public UIButton mSellButton;
	public UIButton mGiftButton;

	private InBoxScene mInBoxScene;
	private MessageGetUserBoxItems.InBoxItemData mItemData;

	public void setup(InBoxScene inBoxScene, MessageGetUserBoxItems.InBoxItemData itemData)
	{
		mInBoxScene = inBoxScene;
		mItemData = itemData;

		// Anything that is not ITEM counts as a player and gets the sell and gift buttons.
		bool isPlayer = itemData.target_type != MessageSellItem.ItemType.ITEM;
		string name = itemData.name;
		if (!isPlayer) {
			// Items show the master name and the count, for example "name x3".
			name = ItemDataManager.Get(itemData.target_id).name + " x" + itemData.cnt;
		} else if (itemData.target_type == MessageSellItem.ItemType.PC_FOOTBALLER) {
			// Other player types keep the gift's own name.
			name = PcFootballerDataManager.Get(itemData.target_id).name;
		}
		mNameLabel.Text = name;
		mSellButton.gameObject.SetActive(isPlayer);
		mGiftButton.gameObject.SetActive(isPlayer);
	}

	/// <summary>
	/// 受け取り。選手は所持の重複を調べてから。
	/// </summary>
	private void OnClickReceive()
	{
		// Items go straight to receiveInBox. Players go to checkPlayerInBox instead.
		if (mItemData.target_type == MessageSellItem.ItemType.ITEM) {
			mInBoxScene.receiveInBox(mItemData);
		} else {
			mInBoxScene.checkPlayerInBox(mItemData);
		}
	}

	private void OnClickSell()
	{
		mInBoxScene.saleInBox(mItemData);
	}

	private void OnClickGift()
	{
		mInBoxScene.giftPlayerInBox(mItemData);
	}
}
