using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The Match scene: TheGame, the user's team set up from their TeamData and OwnedFootballerData, an
	/// opponent set up from the same data, and the TeamManager with a label and icon for each slot.
	/// `players [opp]` prints each player's slot, stats and bonuses; `player SLOT|GK` what one player sends
	/// to the server, its tamper checks and its totals from saved data; `swap A B` drops the player on slot A
	/// onto slot B's place as the formation editor does; `matchtype T` sets the match type, decides the
	/// coach and partner systems again and has both teams take their places under them. With no team from
	/// the game server the scene is refused.
	/// </summary>
	public class MatchPart : IHostPart
	{
		public void Register()
		{
			Engine.Scenes["Match"] = Build;
			Shell.Commands["players"] = a => Players(a.Length > 0 && a[0] == "opp" ? "OpposingTeam" : "PlayerTeam");
			Shell.Commands["player"] = a => PlayerData(a[0] == "GK" ? -1 : int.Parse(a[0]));
			Shell.Commands["swap"] = a => Swap(int.Parse(a[0]), int.Parse(a[1]));
			Shell.Commands["matchtype"] = a => MatchType(a[0]);
		}

		static void Build()
		{
			if (GameStateManager.TeamData.Value == null) throw new InvalidOperationException("the user's team was not fetched from the game server: the scene " + Application.loadedLevelName + " is refused");
			new GameObject("TheGame").AddComponent<TheGame>();
			Team playerTeam = new GameObject("PlayerTeam").AddComponent<Team>();
			playerTeam.Setup(GameStateManager.TeamData.Value, GameStateManager.OwnedFootballerData.Value);
			Team opposingTeam = new GameObject("OpposingTeam").AddComponent<Team>();
			opposingTeam.Setup(GameStateManager.TeamData.Value, GameStateManager.OwnedFootballerData.Value);

			var managerGo = new GameObject("TeamManager");
			TeamManager manager = managerGo.AddComponent<TeamManager>();
			manager.playerTeam = playerTeam;
			for (int i = 0; i < manager.fieldPlayersLabel.Length; i++) {
				manager.fieldPlayersLabel[i] = Make.Label(managerGo, "Field" + i);
				manager.fieldPlayersLabel[i].gameObject.AddComponent<Renderer>();
				manager.fieldPlayerIcons[i] = manager.fieldPlayersLabel[i].gameObject.AddComponent<PositionIcon>();
				Show(manager.fieldPlayersLabel[i], manager.fieldPlayerIcons[i], playerTeam.fieldPlayers[i]);
			}
			for (int i = 0; i < manager.subMembersLabel.Length; i++) {
				manager.subMembersLabel[i] = Make.Label(managerGo, "Sub" + i);
				manager.subMembersLabel[i].gameObject.AddComponent<Renderer>();
				manager.subMembersIcons[i] = manager.subMembersLabel[i].gameObject.AddComponent<PositionIcon>();
				Show(manager.subMembersLabel[i], manager.subMembersIcons[i], playerTeam.subPlayers[i]);
			}
			manager.totalLabel = Make.Label(managerGo, "Total");
			manager.UpdateTheTotal(playerTeam);
			FinishPatternPart.BuildScoreBoard();
		}

		static void Show(Label label, PositionIcon icon, GameObject player)
		{
			label.text = player.name;
			icon.SetIcon(player.GetComponent<Player>().positionCategory);
		}

		static Team TeamNamed(string name)
		{
			return GameObject.Find(name).GetComponent<Team>();
		}

		/// <summary>One line a player: slot, name, the ten stats, the nine bonuses and the totals.</summary>
		public static string Players(string teamName)
		{
			Team team = TeamNamed(teamName);
			var sb = new StringBuilder("slot name (role) stats ShotPower Header Agility Assist Control Defense Speed Toughness Stamina Tactics, bonus in the same order (no Tactics); keeper Defense Toughness Jump Saving\n");
			foreach (Player p in team.GetComponentsInChildren<Player>().OrderBy(p => (uint)p.positionID)) {
				sb.Append(p.positionID < 0 ? "GK" : p.positionID.ToString()).Append(' ').Append(p.name).Append(" (").Append(p.Name).Append(')');
				if (p is FieldPlayer fp) {
					sb.AppendFormat(" stats {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", fp.ShotPower, fp.Header, fp.Agility, fp.Assist, fp.Control, fp.Defense, fp.Speed, fp.Toughness, fp.Stamina, fp.Tactics);
					sb.AppendFormat(" bonus {0} {1} {2} {3} {4} {5} {6} {7} {8}", fp.ShotBonus, fp.HeaderBonus, fp.AgilityBonus, fp.AssistBonus, fp.ControlBonus, fp.DefenseBonus, fp.SpeedBonus, fp.ToughnessBonus, fp.StaminaBonus);
					sb.AppendFormat(" Total {0} PlayerPower {1} bonusTotal {2}", fp.Total, fp.PlayerPower, fp.bonusTotal);
				}
				else {
					var gk = (GoalKeeper)p;
					sb.AppendFormat(" keeper {0} {1} {2} {3}", gk.Defense, gk.Toughness, gk.Jump, gk.Saving);
				}
				sb.AppendLine();
			}
			return sb.ToString().TrimEnd();
		}

		static Player Find(Team team, int slot)
		{
			return team.GetComponentsInChildren<Player>().First(p => p.positionID == slot);
		}

		static string Json(object value)
		{
			return JsonHelper.Serialize(JsonHelper.ToJson(value));
		}

		/// <summary>
		/// The user's player on that slot: GetFootballer, GetFootballerBonusData, the three tamper checks, and
		/// from the saved team and footballers GetBonusTotalPoint (on the pitch; the keeper's defence as the
		/// keeper's data holds it) and GetPositionBonusIdnt, or GetGKBonusTotalPoint for a keeper.
		/// </summary>
		public static string PlayerData(int slot)
		{
			TeamData team = GameStateManager.TeamData.Value;
			var owned = GameStateManager.OwnedFootballerData.Value;
			Player p = Find(TeamNamed("PlayerTeam"), slot);
			if (p is GoalKeeper) return "GetGKBonusTotalPoint " + FieldPlayer.GetGKBonusTotalPoint(team, owned[p.NumberInTheClub].commonData.nationality_id);
			var fp = (FieldPlayer)p;
			return string.Format("GetFootballer {0}\nGetFootballerBonusData {1}\nChecksum {2} BonusChecksum {3} BonusConstantChecksum {4}\n{5}GetPositionBonusIdnt {6}",
				Json(fp.GetFootballer()), Json(fp.GetFootballerBonusData()), fp.Checksum(), fp.BonusChecksum(), FieldPlayer.BonusConstantChecksum(),
				slot < 10 ? "GetBonusTotalPoint " + FieldPlayer.GetBonusTotalPoint(owned[fp.NumberInTheClub], team, slot, owned[team.goalKeeper].dynamicData.defense) + " " : "",
				fp.GetPositionBonusIdnt(slot));
		}

		/// <summary>Drags player A onto B: DropIntoThePosition, or ChangeKeeperOnTheBench when B is a keeper on the bench.</summary>
		public static string Swap(int a, int b)
		{
			Team team = TeamNamed("PlayerTeam");
			var dragged = (FieldPlayer)Find(team, a);
			Player target = Find(team, b);
			if (target is GoalKeeper keeper) dragged.ChangeKeeperOnTheBench(keeper, dragged.transform.position, team);
			else dragged.DropIntoThePosition((FieldPlayer)target, dragged.transform.position, team);
			return Players("PlayerTeam");
		}

		public static string MatchType(string type)
		{
			UnityEngine.Object.FindObjectOfType<TheGame>().matchType = (TheGame.MatchType)Enum.Parse(typeof(TheGame.MatchType), type);
			FieldPlayer.InitCoachSys();
			foreach (Team team in new[] { TeamNamed("PlayerTeam"), TeamNamed("OpposingTeam") }) team.SelectedFormationID = team.SelectedFormationID;
			return string.Format("captain {0} star {1} supersub {2} nationality {3}", FieldPlayer.isUseCaptainBonus, FieldPlayer.isUseStarPlayerBonus, FieldPlayer.isUseSuperSubBonus, FieldPlayer.isUseNationalityBonus);
		}
	}
}
