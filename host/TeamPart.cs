using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The TeamEntry scene: the team screen before a cup, night cup or legend mission match (UiPart's Team
	/// scene holds the screen's other widgets). It holds what the Match scene holds (TheGame, the user's
	/// team and an opponent's, the TeamManager), a cost label, and a DeckLimit that it creates, Inits and
	/// Updates each frame as TeamManager would. `cup ID [match]`, `nightcup ID` and `legend CIRCLE STAGE` choose what the team enters;
	/// `formation N` picks a formation; `check` runs IsLimitCheck, `legendmax` IsLegendMaxCheck and
	/// `saveformation` SaveLegendFormationId. The legend dialog's buttons are LegendDialog/Ok, /Yes, /No.
	/// </summary>
	public class TeamPart : IHostPart
	{
		/// <summary>The screen's hold on its DeckLimit, which is not a MonoBehaviour: Update each frame.</summary>
		public class DeckLimitHolder : MonoBehaviour
		{
			public DeckLimit deckLimit;

			void Update()
			{
				if (deckLimit != null) deckLimit.Update();
			}
		}

		public void Register()
		{
			Engine.Scenes["TeamEntry"] = Build;
			Resources.Prefabs["LegendMission/LegendDialog"] = Engine.Prefab("LegendDialog", LegendDialogPrefab);
			Shell.Commands["cup"] = a => Enter(TheGame.MatchType.RepresentationGame, int.Parse(a[0]), a.Length > 1 && a[1] == "match");
			Shell.Commands["nightcup"] = a => Enter(TheGame.MatchType.NightRepresentationGame, int.Parse(a[0]), false);
			Shell.Commands["legend"] = a => {
				var info = new LegendInfo();
				info.circle_now = int.Parse(a[0]);
				info.stage_now = int.Parse(a[1]);
				GameStateManager.LegendInfo.UpdateData(info);
				return Enter(TheGame.MatchType.LegendMission, 0, false);
			};
			Shell.Commands["formation"] = a => SetFormation(int.Parse(a[0]));
			Shell.Commands["check"] = a => "IsLimitCheck " + Limit().IsLimitCheck();
			Shell.Commands["legendmax"] = a => "IsLegendMaxCheck " + Limit().IsLegendMaxCheck();
			Shell.Commands["saveformation"] = a => "SaveLegendFormationId " + Limit().SaveLegendFormationId();
		}

		static void LegendDialogPrefab(GameObject go)
		{
			var dialog = go.AddComponent<LegendDialog>();
			dialog.textLabel = Make.Label(go, "Text");
			dialog.okButton = Make.Button(go, "Ok", "Ok", dialog, "OnClickYes").gameObject;
			dialog.yesButton = Make.Button(go, "Yes", "Yes", dialog, "OnClickYes").gameObject;
			dialog.noButton = Make.Button(go, "No", "No", dialog, "OnClickNo").gameObject;
		}

		static void Build()
		{
			Engine.Scenes["Match"]();
			TeamManager manager = UnityEngine.Object.FindObjectOfType<TeamManager>();
			manager.opposingTeam = GameObject.Find("OpposingTeam").GetComponent<Team>();
			manager.nowShowing = manager.playerTeam;
			manager.costLabel = Make.Label(manager.gameObject, "Cost");
			manager.pTeamBackUp = (TeamData)JsonHelper.FromJsonValue(JsonHelper.ToJson(GameStateManager.TeamData.Value), typeof(TeamData));
			manager.change_formation_id = manager.playerTeam.SelectedFormationID;
			manager.teamSetUp = true;
			new GameObject("DeckLimit").AddComponent<DeckLimitHolder>();
		}

		static DeckLimit Limit()
		{
			DeckLimit limit = UnityEngine.Object.FindObjectOfType<DeckLimitHolder>().deckLimit;
			if (limit == null) throw new InvalidOperationException("choose a cup, night cup or legend mission first");
			return limit;
		}

		/// <summary>Creates the DeckLimit for what the team enters and Inits it, as the team screen does.</summary>
		static string Enter(TheGame.MatchType type, int scheduleId, bool matchMode)
		{
			TeamManager manager = UnityEngine.Object.FindObjectOfType<TeamManager>();
			UnityEngine.Object.FindObjectOfType<TheGame>().matchType = type;
			manager.teamSignUp = type == TheGame.MatchType.RepresentationGame;
			manager.teamLegend = type == TheGame.MatchType.LegendMission;
			var limit = new DeckLimit();
			limit.matchType = type;
			limit.cup_schedule_id = scheduleId;
			limit.match_mode = matchMode;
			limit.formation_id = manager.playerTeam.SelectedFormationID;
			limit.Init(manager);
			UnityEngine.Object.FindObjectOfType<DeckLimitHolder>().deckLimit = limit;
			return type + " " + scheduleId;
		}

		static string SetFormation(int formationId)
		{
			TeamManager manager = UnityEngine.Object.FindObjectOfType<TeamManager>();
			manager.playerTeam.SelectedFormationID = formationId;
			manager.change_formation_id = formationId;
			DeckLimit limit = UnityEngine.Object.FindObjectOfType<DeckLimitHolder>().deckLimit;
			if (limit != null) limit.formation_id = formationId;
			return "formation " + formationId;
		}
	}
}
