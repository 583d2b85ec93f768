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
	/// `wait [MS]` runs frames for MS milliseconds (default 300) so that the server's replies come in;
	/// `facebook on|off` logs the Facebook stand-in in or out.
	/// </summary>
	public class GachaPart : IHostPart
	{
		public void Register()
		{
			Engine.Scenes[GameScene.Gachapon.ToString()] = Build;
			Engine.Scenes[GameScene.ItemGacha.ToString()] = ItemGachaScene;
			Engine.Scenes[GameScene.Shop.ToString()] = () => Child(null, "Shop").AddComponent<Label>().text = "Shop";
			Resources.Prefabs[Tutorial2Scene.PREFAB_PATH] = Engine.Prefab("Tutorial2Scene", go => {
				var scene = go.AddComponent<Tutorial2Scene>();
				scene.messageLabel = Label(go, "Message");
				Button(go, "Button_Ok", "OK", scene, "OnClickOk");
			});
			Shell.StartSteps.Add(SetTimeDifference);
			Shell.Commands["wait"] = a => Wait(a.Length > 0 ? int.Parse(a[0]) : 300);
			Shell.Commands["facebook"] = a => { Facebook.IsLoggedIn = a.Length > 0 && a[0] == "on"; return "facebook " + (Facebook.IsLoggedIn ? "logged in" : "logged out"); };
		}

		// The login (not in src) keeps the gap between the server's clock and the device's; the server
		// stand-in runs on this machine's clock.
		static void SetTimeDifference()
		{
			if (PlayerPrefs.GetString("TIME_DIFFERENCE") == "") PlayerPrefs.SetString("TIME_DIFFERENCE", TimeSpan.Zero.ToString());
		}

		public static string Wait(int milliseconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < milliseconds) {
				Engine.Step();
				System.Threading.Thread.Sleep(1);
			}
			return "";
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		static Label Label(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Label>();
		}

		static Renderer Picture(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<Renderer>();
		}

		static LabelButton Button(GameObject parent, string name, string text, MonoBehaviour script, string method)
		{
			return Button(Child(parent, name), text, script, method);
		}

		static LabelButton Button(GameObject go, string text, MonoBehaviour script, string method)
		{
			var button = go.AddComponent<LabelButton>();
			button.Text = text;
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			return button;
		}

		static GameObject Panel(GameObject parent, string name, int index)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UIPanel>().index = index;
			go.SetActive(false);
			return go;
		}

		/// <summary>A list with its generator, whose fields are set before it wakes, as a scene file gives them.</summary>
		static T List<T>(GameObject parent, string name, GameObject rowPrefab, Action<T> set = null) where T : ListGenerator
		{
			GameObject go = Child(parent, name);
			var list = go.AddComponent<UIScrollList>();
			go.SetActive(false);
			var generator = go.AddComponent<T>();
			generator.list = list;
			generator.listItemPrefab = rowPrefab;
			if (set != null) set(generator);
			go.SetActive(true);
			return generator;
		}

		/// <summary>One player slot of the scene (name, year, gift, stars, position, flag) under parent.</summary>
		static void Slot(GachaScene scene, int order, GameObject parent)
		{
			scene.mPlayerNames[order] = Label(parent, "Name");
			scene.mPlayerYears[order] = Label(parent, "Year");
			scene.mPlayerPresents[order] = Label(parent, "Present");
			scene.mRaritys[order] = Child(parent, "Rarity");
			scene.mRarityStars[order] = Child(scene.mRaritys[order], "Star");
			scene.mPositionIcons[order] = Picture(parent, "Position");
			scene.mFlagIcons[order] = Picture(parent, "Flag");
		}

		static GameObject Avatar(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			Child(go, "Player").AddComponent<AvatarController>();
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
			scene.buttonGacha = Button(root, "Button_GachaTab", "Gacha", scene, "ClickGachaTab");
			scene.buttonHistory = Button(root, "Button_HistoryTab", "History", scene, "ClickHistoryTab");

			Label(Panel(root, "Boot", 0), "Loading").text = "Loading";

			GameObject category = Panel(root, "Category", 1);
			GameObject gachaRow = Engine.Prefab("GachaRow", go => {
				go.AddComponent<UIListItem>();
				var item = go.AddComponent<GachaListItem>();
				item.imagePanel = Child(go, "Image");
				item.imagePanel.AddComponent<Renderer>();
				item.priceLabel = Label(go, "Price");
				item.priceSubLabel = Label(go, "PriceSub");
				item.remainLabel = Label(go, "Remain");
			});
			GameObject leftArrow = Child(category, "LeftArrow"), rightArrow = Child(category, "RightArrow");
			GachaListGenerator generator = List<GachaListGenerator>(category, "GachaList", gachaRow, g => {
				g.gachaScene = scene;
				g.leftArrow = leftArrow;
				g.rightArrow = rightArrow;
			});
			Button(leftArrow, "<", generator, "OnClickGachaLeftArrow");
			Button(rightArrow, ">", generator, "OnClickGachaRightArrow");

			GameObject cand = Panel(root, "Candidate", 2);
			candidate.bannerRenderer = Picture(cand, "Banner");
			candidate.restLabel = Label(cand, "Rest");
			candidate.avatarParent = Avatar(cand, "Avatar");
			Slot(scene, GachaScene.ORDER_ONE, cand);
			Button(cand, "Button_Left", "<", scene, "onCLick_ArrowLeft");
			Button(cand, "Button_Right", ">", scene, "onCLick_ArrowRight");
			Button(cand, GachaScene.TUTO_BUTTON_PLAY, "Draw", scene, "onClick_GachaStart");
			Button(cand, "Button_Back", "Back", scene, "onClick_BackFromCand");

			GameObject capsule = Panel(root, "Gachapon", 3);
			gachapon.capsuleLabel = Label(capsule, "Capsule");
			Button(capsule, "Button_Skip", "Skip", scene, "onCLick_ToResult");

			GameObject res = Panel(root, "Result", 4);
			result.balanceLabel = Label(res, "Balance");
			result.avatarParent = Avatar(res, "Avatar");
			Slot(scene, GachaScene.ORDER_TWO, res);
			scene.nextButtonGacha = Button(res, "Button_Next", "", scene, "onClick_GachaRestart");
			scene.backButtonGacha = Button(res, "Button_Finish", "Back", scene, "onClick_Finish");
			scene.screenMask = Child(res, "ScreenMask");

			GameObject hist = Panel(root, "History", 5);
			history.playerListGenerator = List<GachaPlayerListGenerator>(hist, "PlayerHistory", Engine.Prefab("PlayerHistoryRow", go => {
				go.AddComponent<UIListItem>();
				var row = go.AddComponent<GachaPlayerListPanel>();
				row.m_PlayerNameLabel = Label(go, "Name");
				row.m_ResultLabel = Label(go, "Result");
				row.m_DateLabel = Label(go, "Date");
				row.m_TimeLabel = Label(go, "Time");
			}));
			history.itemListGenerator = List<GachaItemListGenerator>(hist, "ItemHistory", Engine.Prefab("ItemHistoryRow", go => {
				go.AddComponent<UIListItem>();
				var row = go.AddComponent<GachaItemListPanel>();
				row.m_ImageRenderer = Picture(go, "Image");
				row.m_ItemNameLabel = Label(go, "Item");
				row.m_CampaignNameLabel = Label(go, "Gacha");
				row.m_RankLabel = Label(go, "Reward");
				row.m_DateLabel = Label(go, "Date");
				row.m_TimeLabel = Label(go, "Time");
			}));

			panels.BringIn(0);
			root.SetActive(true);
		}

		// The item gacha scene is not in src: it draws the item gacha kept in ItemGachaContainer.
		static void ItemGachaScene()
		{
			ItemGachaData chosen = ItemGachaContainer.GetOrCreateInstance().selectedItemGachaData;
			Label(null, "ItemGacha").text = chosen == null ? "" : chosen.name;
		}
	}
}
