using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The UI part: what `show` prints for labels, buttons, check boxes, dialogs and loaded pictures; `tap`
	/// on buttons and list rows; `answer BUTTON` answers the newest dialog; `select LIST N` taps row N of a
	/// list. Scenes holding the small lists and widgets, fed as their callers in the game would:
	/// NightCup (`nightresults JSON`, `nightranking SCHEDULE_ID JSON`), PlayerList (`playerlist START LENGTH`),
	/// SelfTraining, SaleItem (`sale FOOTBALLER_ID PRICE`), PlayerInfo and Team.
	/// </summary>
	public class UiPart : IHostPart
	{
		public void Register()
		{
			Shell.Describers.Add(Describe);
			Shell.Tappers.Add(go => go.GetComponent<UIButton>() is UIButton b && b.Press());
			Shell.Tappers.Add(SelectRow);
			Shell.Commands["answer"] = Answer;
			Shell.Commands["select"] = a => Select(a[0], int.Parse(a[1]));
			Shell.Commands["playerlist"] = a => PlayerList(int.Parse(a[0]), int.Parse(a[1]));
			Shell.Commands["sale"] = a => Sale(int.Parse(a[0]), int.Parse(a[1]));
			Shell.Commands["nightresults"] = a => NightCupResults(string.Join(" ", a));
			Shell.Commands["nightranking"] = a => NightCupRanking(int.Parse(a[0]), string.Join(" ", a.Skip(1)));
			Engine.Scenes["NightCup"] = NightCupScene;
			Engine.Scenes[GameScene.PlayerList.ToString()] = PlayerListScene;
			Engine.Scenes["SelfTraining"] = SelfTrainingScene;
			Engine.Scenes["SaleItem"] = SaleItemScene;
			Engine.Scenes["PlayerInfo"] = PlayerInfoScene;
			Engine.Scenes["Team"] = TeamScene;
		}

		static string Describe(Component c)
		{
			switch (c) {
			case Label label: return label.enabled ? "\"" + label.text.Replace("\n", "\\n") + "\"" : null;
			case UIButton button: return "[" + (button.Text.Length > 0 ? button.Text : "button") + "]" + (button.controlIsEnabled ? "" : " (disabled)");
			case SystemDialog dialog: return "dialog " + dialog.appearanceType + ": " + dialog.message;
			case CheckBoxController box: return "check " + box.ECheckState;
			case DialogManager manager: return manager.IsNetworkAccess ? "connecting" : null;
			case Renderer r: return r.material.mainTexture != null ? "picture " + r.material.mainTexture.name : null;
			default: return null;
			}
		}

		/// <summary>A tap on a list row that is not a button selects it in its list.</summary>
		static bool SelectRow(GameObject go)
		{
			var item = go.GetComponent<UIListItem>();
			UIScrollList list = go.transform.parent?.GetComponent<UIScrollList>();
			if (item == null || list == null) return false;
			list.SelectItem(item);
			return true;
		}

		static string Answer(string[] args)
		{
			SystemDialog dialog = Engine.SceneObjects.Select(g => g.GetComponent<SystemDialog>()).LastOrDefault(d => d != null && d.gameObject.activeInHierarchy);
			if (dialog == null) return "no dialog";
			Transform button = dialog.transform.Find(args[0]);
			if (button == null) return "the dialog has no button " + args[0];
			button.GetComponent<UIButton>().Press();
			return "answered " + args[0];
		}

		/// <summary>Row N of the active list of that name (or path), or null.</summary>
		public static GameObject Row(string listName, int index)
		{
			UIScrollList list = Shell.Find(listName)?.GetComponent<UIScrollList>();
			return list != null && index >= 0 && index < list.Count ? list.GetItem(index).gameObject : null;
		}

		static string Select(string listName, int index)
		{
			GameObject row = Row(listName, index);
			if (row == null) return "no row " + index + " in list " + listName;
			foreach (var tap in Shell.Tappers) if (tap(row)) return "tapped row " + index + " of " + listName;
			return "row " + index + " of " + listName + " is not a button";
		}

		static T[] FromJson<T>(string json)
		{
			return (T[])JsonHelper.FromJsonValue(JsonHelper.Parse(json), typeof(T[]));
		}

		static OwnedFootballerData[] Owned()
		{
			var owned = GameStateManager.OwnedFootballerData.Value;
			return owned == null ? new OwnedFootballerData[0] : owned.Values.OrderBy(o => o.id).ToArray();
		}

		// The night cup screen is not in src: it would pass the results and the ranking from the server,
		// which `nightresults` and `nightranking` hand to the lists.
		static void NightCupScene()
		{
			var root = new GameObject("NightCup");
			GameObject matchRow = Engine.Prefab("MatchRow", go => {
				go.AddComponent<UIListItem>();
				var panel = go.AddComponent<NightCupMatchPanel>();
				panel.opponentLabel = Make.Label(go, "Opponent");
				panel.scoreLabel = Make.Label(go, "Score");
			});
			GameObject recordRow = Engine.Prefab("RecordRow", go => {
				go.AddComponent<UIListItem>();
				var panel = go.AddComponent<NightCupRecordPanel>();
				panel.rankLabel = Make.Label(go, "Rank");
				panel.nameLabel = Make.Label(go, "Name");
				panel.pointLabel = Make.Label(go, "Point");
			});
			Make.List<NightCupMatchListGenerator>(root, "MatchList", matchRow);
			Make.List<NightCupRecordListGenerator>(root, "RecordList", recordRow);
		}

		static string NightCupResults(string json)
		{
			UnityEngine.Object.FindObjectOfType<NightCupMatchListGenerator>().SetupList(FromJson<NightCupResultInfo>(json));
			return "";
		}

		static string NightCupRanking(int scheduleId, string json)
		{
			UnityEngine.Object.FindObjectOfType<NightCupRecordListGenerator>().SetupList(FromJson<NightCupRankingInfo>(json), scheduleId);
			return "";
		}

		static GameObject PlayerRow()
		{
			return Engine.Prefab("PlayerRow", go => {
				go.AddComponent<UIListItem>();
				var panel = go.AddComponent<PlayerListPanel>();
				panel.nameLabel = Make.Label(go, "Name");
				panel.levelLabel = Make.Label(go, "Level");
				Make.Button<UIButton>(go, "", panel, "OnClick");
			});
		}

		static void PlayerListScene()
		{
			Make.List<PlayerListGenerator>(new GameObject("PlayerListScreen"), "PlayerList", PlayerRow())
				.setupListCallback = () => Debug.Log("player list ready");
		}

		// The player list screen is not in src: it would pass a page of the user's footballers.
		static string PlayerList(int start, int length)
		{
			var generator = UnityEngine.Object.FindObjectOfType<PlayerListGenerator>();
			generator.ClearALL();
			generator.SetList(Owned(), (index, data, result) => Debug.Log("player row " + index + " (" + data.id + ") result " + result), start, length);
			return "";
		}

		// SelfTrainingScene is not in src: its lists get the team's starters, its substitutes, then the reserves.
		static void SelfTrainingScene()
		{
			var root = new GameObject("SelfTraining");
			SelfTrainingScene scene = root.AddComponent<SelfTrainingScene>();
			GameObject memberRow = Engine.Prefab("MemberRow", go => {
				go.AddComponent<UIListItem>();
				var item = go.AddComponent<MemberListItem>();
				item.nameLabel = Make.Label(go, "Name");
				item.levelLabel = Make.Label(go, "Level");
			});
			GameObject reserveLabel = Engine.Prefab("ReservesLabel", go => {
				go.AddComponent<UIListItem>();
				go.AddComponent<Label>().text = "Reserves";
				go.AddComponent<SelfTrainingReserveMemberControl>();
			});
			GameObject membersObject = Make.Child(root, "MemberList");
			var memberScroll = membersObject.AddComponent<UIScrollList>();
			var members = Make.Add<SelfTrainingMemberList>(membersObject, m => {
				m.list = memberScroll;
				m.listItem = memberRow;
				m.startingLineupsLabel = Make.LabelRow("StartingLabel", "Starting eleven");
				m.subLabel = Make.LabelRow("SubLabel", "Substitutes");
				m.reserveLabel = reserveLabel;
			});
			GameObject reservesObject = Make.Child(root, "ReserveList");
			var reserveScroll = reservesObject.AddComponent<UIScrollList>();
			var reserves = Make.Add<SelfTrainingReserveList>(reservesObject, r => {
				r.list = reserveScroll;
				r.listItem = memberRow;
				r.reserveLabel = reserveLabel;
				r.noFootballerLabel = Make.LabelRow("NoFootballerLabel", "No footballers");
			});

			TeamData team = GameStateManager.TeamData.Value;
			var starters = team == null ? new List<long>() : new[] { team.goalKeeper }.Concat(team.fieldPlayers).Where(id => id != 0).ToList();
			var subs = team == null ? new List<long>() : team.subPlayers.Where(id => id != 0).ToList();
			OwnedFootballerData[] owned = Owned();
			int index = 0;
			Action<List<long>> add = ids => {
				foreach (long id in ids) {
					OwnedFootballerData data = owned.FirstOrDefault(o => o.id == id);
					if (data != null) members.AddPlayer(index++, id, data);
				}
			};
			members.AddStartingLineupsLabel();
			add(starters);
			members.AddSubLabel();
			add(subs);
			reserves.AddReservesLabel(scene);
			OwnedFootballerData[] rest = owned.Where(o => !starters.Contains(o.id) && !subs.Contains(o.id)).ToArray();
			for (int i = 0; i < rest.Length; i++) reserves.AddPlayer(i, rest[i].id, rest[i]);
			if (rest.Length == 0) reserves.AddNoFootballerLabel();
		}

		/// <summary>The sale choice's two rows (check box, info, picture) under parent, as the panel holds them.</summary>
		public static PanelSelectSaleItem SaleRows(GameObject parent, PanelSelectSaleItem panel)
		{
			panel.m_checkBoxController = new CheckBoxController[2];
			panel.m_itemInfo = new Label[2];
			panel.m_itemImage = new Renderer[2];
			for (int i = 0; i < 2; i++) {
				GameObject row = Make.Child(parent, "Row" + i);
				GameObject box = Make.Child(row, "CheckBox");
				panel.m_checkBoxController[i] = box.AddComponent<CheckBoxController>();
				panel.m_checkBoxController[i].m_index = i + 1;
				Make.Button<UIButton>(box, "", panel.m_checkBoxController[i], "OnClick");
				panel.m_itemInfo[i] = Make.Label(row, "Info");
				panel.m_itemImage[i] = Make.Child(row, "Image").AddComponent<Renderer>();
			}
			return panel;
		}

		static void SaleItemScene()
		{
			var root = new GameObject("SaleItem");
			PanelSelectSaleItem panel = SaleRows(root, root.AddComponent<PanelSelectSaleItem>());
			panel.m_confirmButton = Make.Button(root, "Confirm", "OK", null, "");
			panel.m_confirmButton.gameObject.SetActive(false);
		}

		// The sale dialog's owner would pass the footballer being sold and its price.
		static string Sale(int footballerId, int price)
		{
			UnityEngine.Object.FindObjectOfType<PanelSelectSaleItem>().setItemInfo(OwnedFootballerType.Pc, footballerId, price);
			return "";
		}

		// The player information screen is not in src: it fills its stat labels from textData.
		static void PlayerInfoScene()
		{
			var root = new GameObject("PlayerInfo");
			root.AddComponent<PlayerInformationText>();
			PlayerInformationText.SetTextData();
			foreach (PlayerInformationText.labelIndex i in Enum.GetValues(typeof(PlayerInformationText.labelIndex))) {
				Make.Label(root, i.ToString()).Text = PlayerInformationText.textData[(int)i];
			}
		}

		static void TeamScene()
		{
			var root = new GameObject("Team");
			GameObject girl = Make.Child(root, "LoadingGirl");
			girl.AddComponent<Renderer>().material.name = "LoadingGirlMat";
			girl.AddComponent<TeamGirlLoader>();
			GameObject help = Make.Child(root, "HelpButton");
			Make.Button<UIButton>(help, "?", help.AddComponent<TeamHelpButton>(), "buttonPushed");
		}
	}
}
