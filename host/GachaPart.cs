using System;
using PlayerAvatar;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The gacha: the Gachapon scene as its scene file holds it (GachaScene with its four panels on one
	/// object, the UIPanelManager's six panels, the gacha list with its row prefab and arrows, the
	/// candidate and result slots, the history lists and the buttons the scene's methods answer); the
	/// Tutorial2 prefab; the ItemGacha and Shop scenes the gacha leads to, which are not in src.
	/// `facebook on|off` logs the Facebook stand-in in or out.
	/// </summary>
	public class GachaPart : IHostPart
	{
		public void Register()
		{
			Engine.Scenes[GameScene.Gachapon.ToString()] = Build;
			Engine.Scenes[GameScene.ItemGacha.ToString()] = ItemGachaScene;
			Engine.Scenes[GameScene.Shop.ToString()] = () => Make.Label(null, "Shop").text = "Shop";
			Resources.Prefabs[Tutorial2Scene.PREFAB_PATH] = Engine.Prefab("Tutorial2Scene", go => {
				var scene = go.AddComponent<Tutorial2Scene>();
				scene.messageLabel = Make.Label(go, "Message");
				Make.Button(go, "Button_Ok", "OK", scene, "OnClickOk");
			});
			Shell.StartSteps.Add(SetTimeDifference);
			Shell.Commands["facebook"] = a => { Facebook.IsLoggedIn = a.Length > 0 && a[0] == "on"; return "facebook " + (Facebook.IsLoggedIn ? "logged in" : "logged out"); };
		}

		// The login (not in src) keeps the gap between the server's clock and the device's; the server
		// stand-in runs on this machine's clock.
		static void SetTimeDifference()
		{
			if (PlayerPrefs.GetString("TIME_DIFFERENCE") == "") PlayerPrefs.SetString("TIME_DIFFERENCE", TimeSpan.Zero.ToString());
		}

		static Renderer Picture(GameObject parent, string name)
		{
			return Make.Child(parent, name).AddComponent<Renderer>();
		}

		/// <summary>One player slot of the scene (name, year, gift, stars, position, flag) under parent.</summary>
		static void Slot(GachaScene scene, int order, GameObject parent)
		{
			scene.mPlayerNames[order] = Make.Label(parent, "Name");
			scene.mPlayerYears[order] = Make.Label(parent, "Year");
			scene.mPlayerPresents[order] = Make.Label(parent, "Present");
			scene.mRaritys[order] = Make.Child(parent, "Rarity");
			scene.mRarityStars[order] = Make.Child(scene.mRaritys[order], "Star");
			scene.mPositionIcons[order] = Picture(parent, "Position");
			scene.mFlagIcons[order] = Picture(parent, "Flag");
		}

		static GameObject Avatar(GameObject parent, string name)
		{
			GameObject go = Make.Child(parent, name);
			Make.Child(go, "Player").AddComponent<AvatarController>();
			return go;
		}

		static void Build()
		{
			var root = new GameObject("Gachapon");
			root.SetActive(false);
			var panels = root.AddComponent<UIPanelManager>();
			var scene = root.AddComponent<GachaScene>();
			var candidate = root.AddComponent<GachaCandidatePanel>();
			var gachapon = root.AddComponent<GachaGachaponPanel>();
			var result = root.AddComponent<GachaResultPanel>();
			var history = root.AddComponent<GachaHistoryPanel>();
			scene.mPanelManager = panels;
			for (int i = 0; i < scene.mPositionIconResources.Length; i++) {
				scene.mPositionIconResources[i] = Resources.Load("GUI/Position/position" + (i + 1)) as Texture2D;
			}
			scene.buttonGacha = Make.Button(root, "Button_GachaTab", "Gacha", scene, "ClickGachaTab");
			scene.buttonHistory = Make.Button(root, "Button_HistoryTab", "History", scene, "ClickHistoryTab");
			// The header's back button, over every panel: back to the list (asking first while eleven results are unseen).
			Make.Button(root, "Button_Return", "Return", scene, "onClick_Finish");

			Make.Label(Make.Panel(root, "Boot", 0), "Loading").text = "Loading";

			GameObject category = Make.Panel(root, "Category", 1);
			GameObject gachaRow = Engine.Prefab("GachaRow", go => {
				go.AddComponent<UIListItem>();
				var item = go.AddComponent<GachaListItem>();
				item.imagePanel = Make.Child(go, "Image");
				item.imagePanel.AddComponent<Renderer>();
				item.priceLabel = Make.Label(go, "Price");
				item.priceSubLabel = Make.Label(go, "PriceSub");
				item.remainLabel = Make.Label(go, "Remain");
			});
			GameObject leftArrow = Make.Child(category, "LeftArrow"), rightArrow = Make.Child(category, "RightArrow");
			GachaListGenerator generator = Make.List<GachaListGenerator>(category, "GachaList", gachaRow, g => {
				g.gachaScene = scene;
				g.leftArrow = leftArrow;
				g.rightArrow = rightArrow;
			});
			Make.Button<LabelButton>(leftArrow, "<", generator, "OnClickGachaLeftArrow");
			Make.Button<LabelButton>(rightArrow, ">", generator, "OnClickGachaRightArrow");

			GameObject cand = Make.Panel(root, "Candidate", 2);
			candidate.bannerRenderer = Picture(cand, "Banner");
			candidate.restLabel = Make.Label(cand, "Rest");
			candidate.avatarParent = Avatar(cand, "Avatar");
			Slot(scene, GachaScene.ORDER_ONE, cand);
			Make.Button(cand, "Button_Left", "<", scene, "onCLick_ArrowLeft");
			Make.Button(cand, "Button_Right", ">", scene, "onCLick_ArrowRight");
			Make.Button(cand, GachaScene.TUTO_BUTTON_PLAY, "Draw", scene, "onClick_GachaStart");
			Make.Button(cand, "Button_Back", "Back", scene, "onClick_BackFromCand");

			GameObject capsule = Make.Panel(root, "Gachapon", 3);
			gachapon.capsuleLabel = Make.Label(capsule, "Capsule");
			Make.Button(capsule, "Button_Skip", "Skip", scene, "onCLick_ToResult");

			GameObject res = Make.Panel(root, "Result", 4);
			result.balanceLabel = Make.Label(res, "Balance");
			result.avatarParent = Avatar(res, "Avatar");
			Slot(scene, GachaScene.ORDER_TWO, res);
			scene.nextButtonGacha = Make.Button(res, "Button_Next", "", scene, "onClick_GachaRestart");
			scene.backButtonGacha = Make.Button(res, "Button_Finish", "Back", scene, "onClick_Finish");
			scene.screenMask = Make.Child(res, "ScreenMask");

			GameObject hist = Make.Panel(root, "History", 5);
			history.playerListGenerator = Make.List<GachaPlayerListGenerator>(hist, "PlayerHistory", Engine.Prefab("PlayerHistoryRow", go => {
				go.AddComponent<UIListItem>();
				var row = go.AddComponent<GachaPlayerListPanel>();
				row.m_PlayerNameLabel = Make.Label(go, "Name");
				row.m_ResultLabel = Make.Label(go, "Result");
				row.m_DateLabel = Make.Label(go, "Date");
				row.m_TimeLabel = Make.Label(go, "Time");
			}));
			history.itemListGenerator = Make.List<GachaItemListGenerator>(hist, "ItemHistory", Engine.Prefab("ItemHistoryRow", go => {
				go.AddComponent<UIListItem>();
				var row = go.AddComponent<GachaItemListPanel>();
				row.m_ImageRenderer = Picture(go, "Image");
				row.m_ItemNameLabel = Make.Label(go, "Item");
				row.m_CampaignNameLabel = Make.Label(go, "Gacha");
				row.m_RankLabel = Make.Label(go, "Reward");
				row.m_DateLabel = Make.Label(go, "Date");
				row.m_TimeLabel = Make.Label(go, "Time");
			}));

			panels.BringIn(0);
			root.SetActive(true);
		}

		// The item gacha scene is not in src: it draws the item gacha kept in ItemGachaContainer.
		static void ItemGachaScene()
		{
			ItemGachaData chosen = ItemGachaContainer.GetOrCreateInstance().selectedItemGachaData;
			Make.Label(null, "ItemGacha").text = chosen == null ? "" : chosen.name;
		}
	}
}
