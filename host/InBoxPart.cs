using UnityEngine;

namespace Host
{
	/// <summary>
	/// The inbox part: the InBox scene as its scene file would hold it (InBoxScene and its four panels
	/// on one object, the panel manager with the list, history, sent history and friend panels, the
	/// tabs, the empty text and the PlayerSaleDialog prefab; the Tutorial2 prefab is the gacha part's).
	/// `firstbonus` marks the first login bonus as pending (the login flow that sets it is not in src);
	/// `rowtap LIST N BUTTON` presses a button in row N of a list.
	/// </summary>
	public class InBoxPart : IHostPart
	{
		public void Register()
		{
			Engine.Scenes["InBox"] = InBoxScene;
			Shell.Commands["firstbonus"] = a => { GameStateManager.IsFirstBonus = true; return "first bonus pending"; };
			Shell.Commands["rowtap"] = a => RowTap(a[0], int.Parse(a[1]), a[2]);
		}

		static GameObject GiftRow()
		{
			return Engine.Prefab("Gift", go => {
				go.AddComponent<UIListItem>();
				var item = go.AddComponent<InBoxListItem>();
				item.mNameLabel = Make.Label(go, "Name");
				item.mButton = Make.Button(go, "Receive", "Receive", item, "OnClickReceive");
				item.mSellButton = Make.Button(go, "Sell", "Sell", item, "OnClickSell");
				item.mGiftButton = Make.Button(go, "Forward", "Forward", item, "OnClickGift");
			});
		}

		static PlayerSaleDialog SaleDialog()
		{
			return Engine.Prefab("PlayerSaleDialog", go => {
				var dialog = go.AddComponent<PlayerSaleDialog>();
				dialog.mMessageLabel = Make.Label(go, "Message");
				dialog.mPanelSelectSaleItem = UiPart.SaleRows(go, go.AddComponent<PanelSelectSaleItem>());
				dialog.mPanelSelectSaleItem.m_confirmButton = Make.Button(go, "Confirm", "Confirm", dialog, "OnClickConfirm");
				dialog.mPanelSelectSaleItem.m_confirmButton.gameObject.SetActive(false);
				Make.Button(go, "Close", "Close", dialog, "OnClickClose");
			}).GetComponent<PlayerSaleDialog>();
		}

		static void InBoxScene()
		{
			Make.Child(null, "TutorialManager").AddComponent<TutorialManager>();

			var root = new GameObject("InBox");
			root.SetActive(false);
			var scene = root.AddComponent<global::InBoxScene>();
			GameObject panels = Make.Child(root, "Panels");
			scene.mPanelManager = panels.AddComponent<UIPanelManager>();
			Make.Panel(panels, "Boot", 0);

			GameObject list = Make.Panel(panels, "List", 1);
			var listPanel = root.AddComponent<InBoxListPanel>();
			listPanel.mInBoxScrollList = Make.Child(list, "InBoxList").AddComponent<UIScrollList>();
			listPanel.mListItemPrefab = GiftRow();
			listPanel.mPageLabel = Make.Label(list, "Page");
			Make.Button(list, "Prev", "Prev", listPanel, "OnClickPrev");
			Make.Button(list, "Next", "Next", listPanel, "OnClickNext");
			Make.Button(list, "ReceiveAll", "ReceiveAll", scene, "receiveMultiInBoxItem");

			var history = root.AddComponent<InBoxHistoryListPanel>();
			history.mHistoryScrollList = Make.Child(Make.Panel(panels, "History", 2), "HistoryList").AddComponent<UIScrollList>();
			history.mListItemPrefab = Make.LabelRow("HistoryRow");
			var sendHistory = root.AddComponent<InBoxSendHistoryListPanel>();
			sendHistory.mSendHistoryScrollList = Make.Child(Make.Panel(panels, "SendHistory", 3), "SendHistoryList").AddComponent<UIScrollList>();
			sendHistory.mListItemPrefab = Make.LabelRow("SendHistoryRow");
			GameObject friend = Make.Panel(panels, "Friend", 4);
			var friendPanel = root.AddComponent<InBoxFriendPanel>();
			friendPanel.mFriendScrollList = Make.Child(friend, "FriendList").AddComponent<UIScrollList>();
			friendPanel.mListItemPrefab = Make.LabelRow("FriendRow");
			Make.Button(friend, "Back", "Back", scene, "ClickInboxTab");

			Make.Button(root, "InboxTab", "InboxTab", scene, "ClickInboxTab");
			Make.Button(root, "HistoryTab", "HistoryTab", scene, "ClickHistoryTab");
			Make.Button(root, "SendHistoryTab", "SendHistoryTab", scene, "ClickSendHistoryTab");
			scene.mListEmptyText = Make.Label(root, "EmptyText");
			scene.mPlayerSaleDialog = SaleDialog();
			// The panel manager's initial panel.
			scene.mPanelManager.BringIn(0);
			root.SetActive(true);
		}

		static string RowTap(string listName, int index, string button)
		{
			Transform t = UiPart.Row(listName, index)?.transform.Find(button);
			if (t == null || !t.gameObject.activeInHierarchy) return "row " + index + " of " + listName + " has no active " + button;
			t.GetComponent<UIButton>().Press();
			return "tapped " + button + " in row " + index + " of " + listName;
		}
	}
}
