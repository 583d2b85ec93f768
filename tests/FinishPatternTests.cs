/*
 * Plays finish patterns in the Match scene through the chance command and checks its answer: a
 * first line with the pattern played, the side and the outcome, then lines naming the players and
 * the skills used. Setting UnityEngine.Random.seed before a chance makes its random choices
 * repeat, so a seed pins the branch a pattern takes. Helpers reach players by team and slot, give
 * them skills from the skill data, or replace one of a team's roles.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>Chances played in the host's Match scene (the user's team against an opponent), the match result they leave and the score board.</summary>
public class FinishPatternTests : HostTest
{
	public FinishPatternTests()
	{
		// One engine step, then a reset, so every test's scores start at 0 - 0, as the result test
		// asserts first.
		Shell.Start("Match");
		Engine.Step();
		GameResult.ResetThemAll();
	}

	static Team TeamNamed(string name) { return Find(name).GetComponent<Team>(); }

	static FieldPlayer At(string team, int slot) { return TeamNamed(team).fieldPlayers[slot].GetComponent<FieldPlayer>(); }

	static void Own(Player player, int slot, int skillDataId)
	{
		// Fills row slot of ownedSkill from the skill data found by its id: column 0 the skill id,
		// 1 its level, 2 its logic skill id.
		SkillData skill = SkillDataManager.Get(skillDataId);
		player.ownedSkill[slot, 0] = skill.skill_id;
		player.ownedSkill[slot, 1] = skill.level;
		player.ownedSkill[slot, 2] = skill.logic_skill_id;
	}

	/// <summary>A copy of the team's roles with one role replaced (the roles are the formation's, shared by both teams).</summary>
	static void SetRole(string team, int role, params int[] slots)
	{
		Team t = TeamNamed(team);
		// Clone copies only the outer array, which is enough: the team gets its own list of roles,
		// the replaced role is a new array, and the other team keeps the formation's roles.
		t.roleIndex = (int[][])t.roleIndex.Clone();
		t.roleIndex[role] = slots;
	}

	static string Chance(int seed, string pattern)
	{
		UnityEngine.Random.seed = seed;
		return Run("chance " + pattern);
	}

	/// <summary>
	/// Matches what follows the pattern name: the user's team, one of four outcomes, then on the
	/// next line the players, including a shooter.
	/// </summary>
	const string Played = @" by PlayerTeam: (AssistFailed|ShotFailed|ShotSaved|Goaled) .*\nplayers .*shooter=";

	[Fact]
	public void OpenPlayChancesPickTheirPlayersAndEndInAResult()
	{
		string[] patterns = { "LtoC_Cross", "RtoC_Cross", "LtoC_EarlyCross", "RtoC_EarlyCross", "CtoC_Middle", "CtoC_Through", "CtoC_Counter",
			"CtoC_PostPlay", "CtoC_Dribble", "CtoL_TwoTopCounter", "CtoR_TwoTopCounter", "LtoC_TikiTaka", "RtoC_TikiTaka", "CtoL_OneTwo", "CtoR_OneTwo",
			"LtoL_ShortPass", "RtoR_ShortPass", "CtoL_PostPlay", "CtoR_PostPlay", "LtoC_CutInShot", "RtoC_CutInShot", "LtoL_SideBackAttack", "RtoR_SideBackAttack" };
		foreach (string pattern in patterns) {
			GameResult.ResetThemAll();
			Assert.Matches(@"^\w+" + Played, Chance(1, pattern));
		}
		// A cross may turn into a cut-in dribble or a pass back.
		Assert.Matches("^RtoC_CutInDribble" + Played, Chance(3, "RtoC_Cross"));
		Assert.Matches("^RtoC_Cross_backpass" + Played, Chance(16, "RtoC_Cross"));
	}

	[Fact]
	public void APatternOnlyACrossEntersAndANameThatIsNoPatternAreRefused()
	{
		Assert.Equal("LtoC_CutInDribble is entered only from LtoC_Cross or LtoC_EarlyCross, which chooses its players: play that", Run("chance LtoC_CutInDribble"));
		Assert.Equal("RtoC_Cross_backpass is entered only from RtoC_Cross, which chooses its players: play that", Run("chance RtoC_Cross_backpass"));
		Assert.StartsWith("no Formation.FinishPattern 3; ", Run("chance 3"));
		Assert.Null(Find("FinishPattern"));
	}

	[Fact]
	public void SetPiecesPickTheirKickerAndEndInAResult()
	{
		// Group 2 captures the shooter's name and the backreference requires shooter_PK to be that
		// same name, so the kicker is the one who shoots.
		Assert.Matches(@"^PenaltyKick by PlayerTeam: PK (Goaled|ShotSaved) .*\nplayers shooter=(.*) shooter_PK=\2 TheGoalKeeper=", Chance(1, "PenaltyKick"));
		foreach (string pattern in new[] { "L_FreeKick", "ShortRange_FreeKick", "L_CornerKick", "R_CornerKick" }) {
			Assert.Matches("^" + pattern + Played, Chance(1, pattern));
		}
	}

	[Fact]
	public void AShortRangeFreeKickGivenToTheSecondKickerIsHisShot()
	{
		Assert.Matches(" shot FreeKick\n.* shooter=Kenji Sato secondFreeKicker=Kenji Sato ", Chance(2, "ShortRange_FreeKick"));
		// With seed 2 the shot falls to the second free kicker and goes in, so he heads the user's
		// scorers.
		Assert.Equal("Kenji Sato", GameResult.playerTeamsScoreres[0]);
	}

	[Fact]
	public void AFoulOrAnInterceptionHandsThePlayOn()
	{
		// Markers with no speed and no defence foul the attackers.
		foreach (FieldPlayer fp in TeamNamed("OpposingTeam").GetComponentsInChildren<FieldPlayer>()) {
			fp.Speed = fp.SpeedBonus = fp.Defense = fp.DefenseBonus = 0;
		}
		// Set once: the three chances draw from one sequence, so each result depends on the
		// chances run before it.
		UnityEngine.Random.seed = 7;
		Assert.Matches("^L_FreeKick" + Played, Run("chance LtoC_Cross"));
		Assert.Matches("^ShortRange_FreeKick" + Played, Run("chance CtoL_OneTwo"));
		Assert.Matches(@"^LtoL_ShortPass by PlayerTeam: Fauled PK (Goaled|ShotSaved) ", Run("chance LtoL_ShortPass"));
		// Holding midfielders who intercept start the other side's attack: the interceptor leads it.
		foreach (int slot in new[] { 4, 5 }) Own(At("OpposingTeam", slot), 0, 123);		// Intercept Lv3
		Assert.Matches("^CtoC_Middle by OpposingTeam: ", Run("chance CtoC_Dribble"));
		// The answer's third line reports Intercept as initiaterUsedSkill, the skill the
		// interceptor started the play with.
		Assert.Matches(@"^RtoC_Cross by OpposingTeam: .*\n.*\nskills initiaterUsedSkill=Intercept\b", Run("chance LtoC_Cross"));
	}

	[Fact]
	public void SkillsRankByPriorityThenByValue()
	{
		FieldPlayer sato = At("PlayerTeam", 8);
		Own(sato, 0, 33);		// Direct Shot Lv3: ratio 40
		Own(sato, 1, 131);		// Super Shoot Lv1: ratio 10, in Direct Shot's category with a higher priority
		Own(sato, 2, 23);		// Dribbling Lv3: ratio 40, in the dribble group
		FinishPatternUtil.SKillSet set;
		Assert.True(FinishPatternUtil.GetHigherSkillRatios(out set, sato, Player.SkillID.DirectShot));
		// Super Shoot ranks before Direct Shot despite its lower ratio, 10 against 40, because its
		// priority is higher; a pair in one category gives IntensityRatio 120, while Intercept
		// with Super Shoot gives 100.
		Assert.Equal(new[] { Player.SkillID.SuperShoot, Player.SkillID.DirectShot }, new[] { set.Ids(0), set.Ids(1) });
		Assert.Equal(new[] { 10, 40 }, new[] { set.Values(0), set.Values(1) });
		Assert.Equal(120, set.IntensityRatio);
		Assert.True(FinishPatternUtil.GetHigherSkillLevels(out set, sato, Player.SkillID.DirectShot, Player.SkillID.SuperShoot));
		Assert.Equal(1, set.Count);
		Assert.Equal(3, set.Value);
		Assert.False(FinishPatternUtil.GetHigherSkillRatios(out set, sato, Player.SkillID.Chasing));
		Assert.True(FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.DirectShot, Player.SkillID.SuperShoot));
		Assert.False(FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.DirectShot, Player.SkillID.Dribbling));
		Assert.Equal(120, FinishPatternUtil.GetIntensityRatio(Player.SkillID.DirectShot, Player.SkillID.SuperShoot));
		Assert.Equal(100, FinishPatternUtil.GetIntensityRatio(Player.SkillID.Intercept, Player.SkillID.SuperShoot));
		Assert.True(FinishPatternUtil.GetHigherSkillLevelsInGroup(out set, sato, SkillGroupCategory.Dribble));
		Assert.Equal(Player.SkillID.Dribbling, set.Id);
		Assert.Equal(40, FinishPatternUtil.GetTotalRatioInGroup(sato, SkillGroupCategory.Dribble));
		// Dribbling is the only dribble-group skill owned, so leaving it out drops the total from
		// 40 to 0.
		Assert.Equal(0, FinishPatternUtil.GetTotalRatioInGroup(sato, SkillGroupCategory.Dribble, Player.SkillID.Dribbling));
		// A tired player's ratios fall; the owned skills' own do not.
		sato.Energy = Player.MAX_ENERGY / 2;
		// At half of MAX_ENERGY the player's total halves, from 40 to 20.
		Assert.Equal(20, FinishPatternUtil.GetTotalRatioInGroup(sato, SkillGroupCategory.Dribble));
		Assert.Equal(40, FinishPatternUtil.GetTotalRatioInGroup(sato.ownedSkill, SkillGroupCategory.Dribble));
	}

	[Fact]
	public void GameResultCountsGoalsAndCatchesAScoreChangedBehindIt()
	{
		Assert.Equal("score 0 - 0 Draw checksum ok", Run("result"));
		Assert.EndsWith("score 1 - 0 WIN checksum ok", Chance(1, "CtoC_Middle"));
		Assert.EndsWith("score 1 - 1 Draw checksum ok", Run("chance CtoC_Middle opp"));
		// Each chance scores for the side that plays it: seed 1 makes it 1 - 0, and two chances
		// with opp bring it to 1 - 2, a Loss.
		Assert.EndsWith("score 1 - 2 Loss checksum ok", Run("chance CtoC_Middle opp"));
		Assert.Equal(Find("FinishPattern").GetComponent<FinishPattern>().shooter.name, GameResult.opposingTeamsScoreres[1]);
		// The score is raised without a chance, so the checksum no longer matches and result
		// reports it broken.
		GameResult.playerTeamScore++;
		Assert.Equal("score 2 - 2 Draw checksum broken", Run("result"));
		Assert.Equal("score 0 - 0 Draw checksum ok", Run("result reset"));
		Run("result clear");
		// One step after result clear is needed before no FinishPattern is left in the scene.
		Engine.Step();
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(FinishPattern)));
	}

	[Fact]
	public void ScoreBoardShowsTheBriefingInTheFirstHalfAndTheScoreInTheSecond()
	{
		string first = Run("show");
		Assert.Contains("ScoreBoard/BriefingBoard", first);
		Assert.DoesNotContain("ScoreBoard/ScoreBoardBack", first);
		Chance(1, "CtoC_Middle");
		Assert.Equal("ScoreBoard\nScoreBoard/ScoreBoardBack\nScoreBoard/DeckCostBoard\nScoreBoard/Board  \"1 - 0\"", Run("half"));
	}

	[Fact]
	public void CutInShotMarksTheShooterFromEveryCentralDefender()
	{
		// More central defenders (role 12) than players in the last line (role 13).
		SetRole("OpposingTeam", 12, 0, 1, 4, 5, 6);
		Assert.Matches("^RtoC_CutInShot" + Played, Chance(1, "RtoC_CutInShot"));
	}

	[Fact]
	public void InTheTutorialMatchTheUsersPostPlayAlwaysWorks()
	{
		GameStateManager.UserData.Value.tutorial = TutorialState.TRAINING_MATCH_PUSH_BUTTON_START;
		SetRole("PlayerTeam", (int)Team.Roles.Post, 9);		// Jonas Keller, who holds Post Play (ratio 20)
		// Each of five seeds must show Post Play used by the last passer, so in this tutorial
		// state the outcome does not depend on the random draw.
		for (int seed = 1; seed <= 5; seed++) {
			Assert.Contains("lastPasserUsedSkill=PostPlay", Chance(seed, "CtoL_PostPlay"));
		}
	}
}
