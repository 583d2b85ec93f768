using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Chances in the Match scene, as the match plays them: `chance PATTERN [opp]` puts a FinishPattern
	/// on a new object with the two teams (the user's attacking, or the opponent's with opp), sets
	/// FinishPatternID and sends the pattern's method name, then prints the result, the chosen players,
	/// the skills used, degreesOfSuccess and the score; it refuses a name that is not a pattern and one
	/// that only a cross enters (naming the cross). `result [reset|clear]` prints GameResult's score,
	/// outcome and checksum (reset: ResetThemAll; clear: DestroyFinishPatternObjects). `half` starts the
	/// second half: TheGame.is2ndHalf and the score board built again, as the second half shows it.
	/// `seed N` sets Random.seed, so that the game's own rolls repeat.
	/// </summary>
	public class FinishPatternPart : IHostPart
	{
		/// <summary>The patterns that only a cross enters, having chosen their players (SideToC_Cross, SideToC_EarlyCross): the crosses.</summary>
		static readonly Dictionary<string, string> FromCross = new Dictionary<string, string> {
			{ "LtoC_Cross_backpass", "LtoC_Cross" }, { "RtoC_Cross_backpass", "RtoC_Cross" },
			{ "LtoC_CutInDribble", "LtoC_Cross or LtoC_EarlyCross" }, { "RtoC_CutInDribble", "RtoC_Cross or RtoC_EarlyCross" },
		};

		public void Register()
		{
			Shell.Commands["chance"] = a => Chance(a[0], a.Length > 1 && a[1] == "opp");
			Shell.Commands["result"] = a => Result(a.Length > 0 ? a[0] : "");
			Shell.Commands["half"] = a => Half();
			Shell.Commands["seed"] = a => { UnityEngine.Random.seed = int.Parse(a[0]); return ""; };
		}

		/// <summary>The Match scene's score board (the scene builder calls this once TheGame is there).</summary>
		public static void BuildScoreBoard()
		{
			var go = new GameObject("ScoreBoard");
			go.SetActive(false);
			ScoreBoard board = go.AddComponent<ScoreBoard>();
			board.scoreBoardBack = Make.Child(go, "ScoreBoardBack");
			board.briefingBoard = Make.Child(go, "BriefingBoard");
			board.deckCostBoard = Make.Child(go, "DeckCostBoard");
			board.helpButton = Make.Child(go, "HelpButton");
			board.board = Make.Label(go, "Board");
			go.SetActive(true);
		}

		public static string Chance(string pattern, bool opponentAttacks)
		{
			if (!Enum.IsDefined(typeof(Formation.FinishPattern), pattern)) return "no Formation.FinishPattern " + pattern + "; patterns: " + string.Join(", ", Enum.GetNames(typeof(Formation.FinishPattern)));
			if (FromCross.ContainsKey(pattern)) return pattern + " is entered only from " + FromCross[pattern] + ", which chooses its players: play that";
			var playerTeam = GameObject.Find("PlayerTeam").GetComponent<Team>();
			var opposingTeam = GameObject.Find("OpposingTeam").GetComponent<Team>();
			FinishPattern chance = new GameObject("FinishPattern").AddComponent<FinishPattern>();
			chance.playerTeam = playerTeam;
			chance.opposingTeam = opposingTeam;
			chance.team = opponentAttacks ? opposingTeam : playerTeam;
			chance.FinishPatternID = (int)(Formation.FinishPattern)Enum.Parse(typeof(Formation.FinishPattern), pattern);
			chance.SendMessage(pattern);
			return Describe(chance);
		}

		public static string Describe(FinishPattern chance)
		{
			var sb = new StringBuilder();
			sb.AppendFormat("{0} by {1}:", (Formation.FinishPattern)chance.FinishPatternID, chance.team.name);
			if (chance.FinishPatternID != (int)Formation.FinishPattern.PenaltyKick) sb.Append(' ').Append(chance.LevelOfSuccess);
			if (chance.FinishPatternID == (int)Formation.FinishPattern.PenaltyKick || chance.LevelOfSuccess == FinishPattern.Result.Fauled) {
				sb.Append(" PK ").Append(chance.result_PK);
			}
			sb.Append(" shot ").Append(chance.whichTypeOfShot).AppendLine();
			var fields = typeof(FinishPattern).GetFields();
			sb.Append("players").AppendLine(string.Concat(fields.Where(f => f.FieldType == typeof(GameObject) && (GameObject)f.GetValue(chance) != null)
				.Select(f => " " + f.Name + "=" + ((GameObject)f.GetValue(chance)).name)));
			sb.Append("skills").AppendLine(string.Concat(fields.Where(f => f.FieldType == typeof(Player.SkillID) && (Player.SkillID)f.GetValue(chance) != Player.SkillID.NULL)
				.Select(f => " " + f.Name + "=" + f.GetValue(chance))));
			sb.Append("degreesOfSuccess ").AppendLine(string.Join(" ", chance.degreesOfSuccess));
			sb.Append(Result(""));
			return sb.ToString();
		}

		public static string Result(string what)
		{
			if (what == "reset") GameResult.ResetThemAll();
			if (what == "clear") GameResult.DestroyFinishPatternObjects();
			return string.Format("score {0} - {1} {2} checksum {3}", GameResult.playerTeamScore, GameResult.opposingTeamScore, GameResult.GetResult(), GameResult.ScoreChecksum() ? "ok" : "broken");
		}

		public static string Half()
		{
			UnityEngine.Object.FindObjectOfType<TheGame>().is2ndHalf = true;
			UnityEngine.Object.Destroy(GameObject.Find("ScoreBoard"));
			Engine.Step();
			BuildScoreBoard();
			return Shell.Show().Split('\n').Where(l => l.StartsWith("ScoreBoard")).Aggregate("", (s, l) => s + l.TrimEnd() + "\n").TrimEnd();
		}
	}
}
