using System;
using System.Linq;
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

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		static Label AddLabel(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Label>();
		}

		static LabelButton AddButton(GameObject parent, string name, MonoBehaviour script, string method)
		{
			var button = Child(parent, name).AddComponent<LabelButton>();
			button.Text = name;
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			return button;
		}

		static GameObject LabelRow(string name)
		{
			return Engine.Prefab(name, go => {
				go.AddComponent<UIListItem>();
				go.AddComponent<Label>();
			});
		}

		static UIPanel Panel(GameObject manager, string name, int index)
		{
			var panel = Child(manager, name).AddComponent<UIPanel>();
			panel.index = index;
			return panel;
		}

		static GameObject GiftRow()
		{
			return Engine.Prefab("Gift", go => {
				go.AddComponent<UIListItem>();
				var item = go.AddComponent<InBoxListItem>();
				item.mNameLabel = AddLabel(go, "Name");
				item.mButton = AddButton(go, "Receive", item, "OnClickReceive");
				item.mSellButton = AddButton(go, "Sell", item, "OnClickSell");
				item.mGiftButton = AddButton(go, "Forward", item, "OnClickGift");
			});
		}

		static PlayerSaleDialog SaleDialog()
		{
			return Engine.Prefab("PlayerSaleDialog", go => {
				var dialog = go.AddComponent<PlayerSaleDialog>();
				dialog.mMessageLabel = AddLabel(go, "Message");
				var panel = go.AddComponent<PanelSelectSaleItem>();
				panel.m_checkBoxController = new CheckBoxController[2];
				panel.m_itemInfo = new Label[2];
				panel.m_itemImage = new Renderer[2];
				for (int i = 0; i < 2; i++) {
					GameObject row = Child(go, "Row" + i);
					GameObject box = Child(row, "CheckBox");
					panel.m_checkBoxController[i] = box.AddComponent<CheckBoxController>();
					panel.m_checkBoxController[i].m_index = i + 1;
					var boxButton = box.AddComponent<UIButton>();
					boxButton.scriptWithMethodToInvoke = panel.m_checkBoxController[i];
					boxButton.methodToInvoke = "OnClick";
					panel.m_itemInfo[i] = AddLabel(row, "Info");
					panel.m_itemImage[i] = Child(row, "Image").AddComponent<Renderer>();
				}
				panel.m_confirmButton = AddButton(go, "Confirm", dialog, "OnClickConfirm");
				panel.m_confirmButton.gameObject.SetActive(false);
				AddButton(go, "Close", dialog, "OnClickClose");
				dialog.mPanelSelectSaleItem = panel;
			}).GetComponent<PlayerSaleDialog>();
		}

		static void InBoxScene()
		{
			Child(null, "TutorialManager").AddComponent<TutorialManager>();

			var root = new GameObject("InBox");
			root.SetActive(false);
			var scene = root.AddComponent<global::InBoxScene>();
			GameObject panels = Child(root, "Panels");
			scene.mPanelManager = panels.AddComponent<UIPanelManager>();
			Panel(panels, "Boot", 0);

			GameObject list = Panel(panels, "List", 1).gameObject;
			var listPanel = root.AddComponent<InBoxListPanel>();
			listPanel.mInBoxScrollList = Child(list, "InBoxList").AddComponent<UIScrollList>();
			listPanel.mListItemPrefab = GiftRow();
			listPanel.mPageLabel = AddLabel(list, "Page");
			AddButton(list, "Prev", listPanel, "OnClickPrev");
			AddButton(list, "Next", listPanel, "OnClickNext");
			AddButton(list, "ReceiveAll", scene, "receiveMultiInBoxItem");

			var history = root.AddComponent<InBoxHistoryListPanel>();
			history.mHistoryScrollList = Child(Panel(panels, "History", 2).gameObject, "HistoryList").AddComponent<UIScrollList>();
			history.mListItemPrefab = LabelRow("HistoryRow");
			var sendHistory = root.AddComponent<InBoxSendHistoryListPanel>();
			sendHistory.mSendHistoryScrollList = Child(Panel(panels, "SendHistory", 3).gameObject, "SendHistoryList").AddComponent<UIScrollList>();
			sendHistory.mListItemPrefab = LabelRow("SendHistoryRow");
			GameObject friend = Panel(panels, "Friend", 4).gameObject;
			var friendPanel = root.AddComponent<InBoxFriendPanel>();
			friendPanel.mFriendScrollList = Child(friend, "FriendList").AddComponent<UIScrollList>();
			friendPanel.mListItemPrefab = LabelRow("FriendRow");
			AddButton(friend, "Back", scene, "ClickInboxTab");

			AddButton(root, "InboxTab", scene, "ClickInboxTab");
			AddButton(root, "HistoryTab", scene, "ClickHistoryTab");
			AddButton(root, "SendHistoryTab", scene, "ClickSendHistoryTab");
			scene.mListEmptyText = AddLabel(root, "EmptyText");
			scene.mPlayerSaleDialog = SaleDialog();
			// The panel manager's initial panel.
			scene.mPanelManager.BringIn(0);
			root.SetActive(true);
		}

		static string RowTap(string listName, int index, string button)
		{
			GameObject go = Engine.SceneObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == listName && g.GetComponent<UIScrollList>() != null);
			if (go == null) return "no list " + listName;
			UIScrollList list = go.GetComponent<UIScrollList>();
			if (index < 0 || index >= list.Count) return listName + " has " + list.Count + " rows";
			Transform t = list.GetItem(index).gameObject.transform.Find(button);
			if (t == null || !t.gameObject.activeInHierarchy) return "row " + index + " of " + listName + " has no active " + button;
			t.GetComponent<UIButton>().Press();
			return "tapped " + button + " in row " + index + " of " + listName;
		}
	}
}
