using System.Collections.Generic;
using Network;

/// <summary>
/// Sends the inbox requests for InBoxScene, keeps the page of gifts last fetched and the number of
/// gifts in the box, brings what is received into the game state and hands the results back to
/// the scene.
/// </summary>
public class InBoxMessenger
{
	/// <summary>
	/// 売却結果: 売却後のクラブマネー (お金で売らなければ 0)、もらったアイテムと個数 (無ければ 0)
	/// </summary>
	public delegate void OnSellCompletedCallback(int clubMoney, int itemId, int itemCount);

	private InBoxScene mInBoxScene;
	private Dictionary<int, MessageGetUserBoxItems.InBoxItemData> mInBoxItemList;

	/// <summary>
	/// 贈り物ボックス全体の件数 (最後に取得した時点)
	/// </summary>
	public int userBoxCount;

	public InBoxMessenger(InBoxScene inBoxScene)
	{
		mInBoxScene = inBoxScene;
	}

	/// <summary>
	/// The page last fetched; null while a fetch is on its way.
	/// </summary>
	public Dictionary<int, MessageGetUserBoxItems.InBoxItemData> getInBoxItemList()
	{
		return mInBoxItemList;
	}

	/// <summary>
	/// True once a fetch has found the box empty: every gift has been taken.
	/// </summary>
	public bool isAllCompleted()
	{
		return mInBoxItemList != null && userBoxCount == 0;
	}

	public void sendGetUserBoxItems(int offset, int count, MessageGetUserBoxItems.Filter filter)
	{
		mInBoxItemList = null;
		new MessageGetUserBoxItems(callbackGetUserBoxItems, offset, count, filter).Send();
	}

	private bool callbackGetUserBoxItems(Message message)
	{
		if (!message.IsSuccess) {
			return false;
		}
		MessageGetUserBoxItems messageResult = (MessageGetUserBoxItems)message;
		userBoxCount = messageResult.UserBoxCount;
		mInBoxItemList = messageResult.InBoxItems;
		return true;
	}

	public void sendReceiveUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		new MessageReceiveUserBoxItem(message => {
			if (message.StatusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS
				|| message.StatusCode == StatusCode.HAS_SAME_FOOTBALLER
				|| message.StatusCode == StatusCode.HAS_SAME_BARCODE_FOOTBALLER) {
				// 受け取れない選手: 枠が一杯なら選手一覧へ、同じ選手がいれば売却を勧める
				mInBoxScene.requestPlayerSale(itemData, message.StatusCode != StatusCode.TOO_MANY_USER_FOOTBALLERS);
				return true;
			}
			if (!message.IsSuccess) {
				mInBoxScene.isPushButton = false;
				return false;
			}
			MessageReceiveUserBoxItem messageResult = (MessageReceiveUserBoxItem)message;
			if (itemData.target_type == MessageSellItem.ItemType.ITEM) {
				// クラブマネーと BFB ポイントはユーザーの値 (シーンが更新する)、それ以外は所持アイテム
				ItemCategoryId category = ItemDataManager.Get(itemData.target_id).category_id;
				if (category != ItemCategoryId.BFB_POINT && category != ItemCategoryId.CLUB_MONEY) {
					GameStateManager.IncItemStack(itemData.target_id, itemData.cnt);
				}
			}
			updateOwnedFootballer(messageResult.Footballer);
			mInBoxScene.receivedInBox(itemData, messageResult.MyData);
			return true;
		}, itemData.id).Send();
	}

	public void sendReceivePlayerLevelUp(MessageGetUserBoxItems.InBoxItemData itemData)
	{
		new MessageReceiveUserBoxItemWithLevelup(message => receivedLevelUp(message, itemData, false), itemData.id).Send();
	}

	/// <summary>
	/// stoneId is the level-up stone used to go past the level cap.
	/// </summary>
	public void sendReceivePlayerExLevelUp(MessageGetUserBoxItems.InBoxItemData itemData, int stoneId)
	{
		new MessageReceiveUserBoxItemWithExceedLimit(message => {
			if (message.IsSuccess) {
				GameStateManager.DecItemStack(stoneId, 1);
			}
			return receivedLevelUp(message, itemData, true);
		}, itemData.id, stoneId).Send();
	}

	private bool receivedLevelUp(Message message, MessageGetUserBoxItems.InBoxItemData itemData, bool exLevelUp)
	{
		if (!message.IsSuccess) {
			return false;
		}
		MessageReceiveUserBoxItemWithLevelup messageResult = (MessageReceiveUserBoxItemWithLevelup)message;
		updateOwnedFootballer(messageResult.Footballer);
		// レベル MAX に達したらその旨のメッセージにする
		bool isMaxLevel = messageResult.Footballer != null && messageResult.NewLevel >= messageResult.Footballer.levelMax;
		mInBoxScene.receivedFootBallerLevelUp(itemData, messageResult.OldLevel, messageResult.NewLevel, messageResult.MyData, isMaxLevel, exLevelUp);
		return true;
	}

	/// <summary>
	/// 加わった選手、レベルの上がった選手を所持選手に入れる。
	/// </summary>
	private void updateOwnedFootballer(OwnedFootballerData footballer)
	{
		if (footballer != null && GameStateManager.OwnedFootballerData.Value != null) {
			footballer.SetupMyTeam();
			GameStateManager.OwnedFootballerData.Value[footballer.id] = footballer;
		}
	}

	public void sendReceiveMultiUserBoxItem(List<int> receiveIdList)
	{
		new MessageReceiveMultiUserBoxItem(message => {
			if (!message.IsSuccess) {
				return false;
			}
			MessageReceiveMultiUserBoxItem messageResult = (MessageReceiveMultiUserBoxItem)message;
			// フレンドポイントは所持アイテム、BFB ポイントはユーザーの値 (シーンが更新する)
			GameStateManager.IncItemStack(GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue, messageResult.TotalPoint);
			mInBoxScene.receivedMutiInBoxItem(message);
			return true;
		}, receiveIdList).Send();
	}

	/// <summary>
	/// returnType 0 sells for club money, 1 for the footballer's sell item.
	/// </summary>
	public void sendSellUserBoxItem(MessageGetUserBoxItems.InBoxItemData itemData, int returnType, OnSellCompletedCallback callback)
	{
		new MessageSellUserBoxItem(message => {
			if (!message.IsSuccess) {
				return false;
			}
			MessageSellUserBoxItem messageResult = (MessageSellUserBoxItem)message;
			callback(messageResult.ClubMoney, messageResult.ItemId, messageResult.ItemCount);
			return true;
		}, itemData.id, returnType).Send();
	}
}
