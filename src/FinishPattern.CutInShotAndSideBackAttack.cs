/*
 * Resolves two attacking finish patterns, a cut-in shot and a side-back attack from either flank,
 * and picks the players for dribbles and set pieces. Selection methods fill shared role fields
 * (initiator, lastPasser, shooter, their opponents and the cut-scene defenders). The duel methods
 * then read those fields, so selection has to run first. Each duel compares randomized, weighted
 * stat rolls for attacker and defender and carries its margin forward in lastPassBonus for later
 * stages. Intermediate scores go to degreesOfSuccess, and skill rolls are logged as text in
 * useSkillChecking.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour {

	/// <summary>
	/// Picks the four defenders the cut-in shot faces: the side back, then initiatorOpponent,
	/// lastPasserOpponent and shooterOpponent, each excluding those already chosen. It must run
	/// before CutInShot, which reads all four. A role with no eligible candidate keeps whatever
	/// value the field already held.
	/// </summary>
	void SelectDefendersInCutInShotScene(Side side)
	{

		GameObject player;

		Team defendingTeam;

		int i = 0, addY = 0;

		// The defending side is whichever of playerTeam and opposingTeam is not the attacking
		// team.
		if (team == playerTeam)
		{
			defendingTeam = opposingTeam;
		}
		else
		{
			defendingTeam = playerTeam;
		}

		player = defendingTeam.fieldPlayers[0];

		// The side back comes from a fixed fieldPlayers index chosen by how many players hold the
		// LastLine role. For counts 2, 3 and 4 the left side uses indexes 0, 0 and 2, and the
		// right side uses 1, 2 and 3. Any other count leaves sideBackInCutInShotScene unchanged.
		int sideBackLength = defendingTeam.roleIndex[(int)Team.Roles.LastLine].Length;

		if (side == Side.Left)
		{
			if (sideBackLength == 2)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[0];
			}
			else if (sideBackLength == 3)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[0];
			}
			else if (sideBackLength == 4)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[2];
			}

		}
		else if (side == Side.Right)
		{
			if (sideBackLength == 2)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[1];
			}
			else if (sideBackLength == 3)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[2];
			}
			else if (sideBackLength == 4)
			{
				sideBackInCutInShotScene = defendingTeam.fieldPlayers[3];
			}
		}

		Debug.Log(sideBackInCutInShotScene);


		if (side == Side.Left)
		{

			addY = defendingTeam.roleIndex[10].Length;

			int[] roleIndex10 = new int[addY];

			defendingTeam.roleIndex[10].CopyTo(roleIndex10, 0);

			// Setting i to addY ends the loop after the first match, so initiatorOpponent is the
			// first member of role 10, in list order, who is not the chosen side back.
			for (i = 0; i < addY; i++)
			{
				if (defendingTeam.fieldPlayers[roleIndex10[i]] != sideBackInCutInShotScene)
				{
					initiatorOpponent = defendingTeam.fieldPlayers[roleIndex10[i]];
					i = addY;
				}
			}
			i = 0;
		}
		else if (side == Side.Right)
		{

			addY = defendingTeam.roleIndex[11].Length;

			int[] roleIndex11 = new int[addY];

			defendingTeam.roleIndex[11].CopyTo(roleIndex11, 0);

			Debug.Log(addY);
			// Same first-match rule over role 11 for the right side.
			for (i = 0; i < addY; i++)
			{
				Debug.Log(defendingTeam.fieldPlayers[roleIndex11[i]]);
				if (defendingTeam.fieldPlayers[roleIndex11[i]] != sideBackInCutInShotScene)
				{
					initiatorOpponent = defendingTeam.fieldPlayers[roleIndex11[i]];
					i = addY;
				}
			}
			i = 0;
		}

		// lastPasserOpponent is overwritten on every eligible match, so the last match in scan
		// order wins. Left scans forward and right scans backward: with role 9 = {4, 5, 6} and
		// none excluded, left yields fieldPlayers[6] and right yields fieldPlayers[4].
		int sb_fwLength = defendingTeam.roleIndex[9].Length;

		int[] sb_fwIndex = new int[sb_fwLength];

		defendingTeam.roleIndex[9].CopyTo(sb_fwIndex, 0);

		if (side == Side.Left)
		{
			i = 0;
			for (; i < sb_fwLength; i++)
			{
				player = defendingTeam.fieldPlayers[sb_fwIndex[i]];
				if (player != sideBackInCutInShotScene && player != initiatorOpponent)
				{
					lastPasserOpponent = player;
				}
			}
		}
		else if (side == Side.Right)
		{
			i = (sb_fwLength - 1);
			for (; i >= 0; i--)
			{
				player = defendingTeam.fieldPlayers[sb_fwIndex[i]];
				if (player != sideBackInCutInShotScene && player != initiatorOpponent)
				{
					lastPasserOpponent = player;
				}
			}
		}

		// Role 12 is scanned the same way for shooterOpponent, now also excluding
		// lastPasserOpponent, so the four picks differ whenever each role found a candidate.
		int dh_chLength = defendingTeam.roleIndex[12].Length;

		int[] dh_chIndex = new int[dh_chLength];

		defendingTeam.roleIndex[12].CopyTo(dh_chIndex, 0);

		if (side == Side.Left)
		{
			i = 0;
			for (; i < dh_chLength; i++)
			{
				player = defendingTeam.fieldPlayers[dh_chIndex[i]];
				if (player != sideBackInCutInShotScene && player != initiatorOpponent && player != lastPasserOpponent)
				{
					shooterOpponent = player;
				}
			}
		}
		else if (side == Side.Right)
		{
			i = (dh_chLength - 1);
			for (; i >= 0; i--)
			{
				player = defendingTeam.fieldPlayers[dh_chIndex[i]];
				if (player != sideBackInCutInShotScene && player != initiatorOpponent && player != lastPasserOpponent)
				{
					shooterOpponent = player;
				}
			}
		}

	}

	/// <summary>
	/// Plays the cut-in shot as three chained duels and returns true when the shooter gets the shot
	/// away. Stage one pits the initiator's Control against the combined Defense of
	/// initiatorOpponent and lastPasserOpponent. Stage two pits the shooter's Speed against the
	/// side back's Speed, with skill rolls. Stage three pits the shooter's Control plus
	/// lastPassBonus against shooterOpponent's Defense.
	/// </summary>
	public bool CutInShot()
	{
		int Offence, Defence;

		FieldPlayer sp = initiator.GetComponent<FieldPlayer>();
		FieldPlayer fw1p = initiatorOpponent.GetComponent<FieldPlayer>();
		FieldPlayer sb1p = lastPasserOpponent.GetComponent<FieldPlayer>();

		// Each defender's Defense is scaled by its own constant and truncated to int before the
		// two are summed.
		Defence = (int)(GetParameter(fw1p, (int)FieldPlayer.parameterIDs.Defense) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_1").floatValue) +	//DFレシオ1
			(int)(GetParameter(sb1p, (int)FieldPlayer.parameterIDs.Defense) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_2").floatValue);	//DFレシオ2
		Offence = (int)(GetParameter(sp, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_CONTROL_RATIO_1").floatValue); //操レシオ1

		Debug.Log("Offense Param = " + Offence);
		Debug.Log("Defense Param = " + Defence);

		// Each roll is drawn with Random.Range between the weighted stat and that stat times
		// randomAdjuster, so either side can win when stats are close.
		int OffenceMax = (int)UnityEngine.Random.Range(Offence, Offence * randomAdjuster);


		// Slot 0 keeps the raw offence roll, not a margin; the later slots hold running bonus
		// values.
		degreesOfSuccess[0] = OffenceMax;

		int DefenceMax = (int)UnityEngine.Random.Range(Defence, Defence * randomAdjuster);

		// Ties go to the defence, and then both defenders gain experience and lose energy.
		if (OffenceMax > DefenceMax)
		{
			GainEXP(sp);
			ReduceFieldPlayerEnergy(sp);
		}
		else
		{
			GainEXP(fw1p);
			ReduceFieldPlayerEnergy(fw1p);
			GainEXP(sb1p);
			ReduceFieldPlayerEnergy(sb1p);
		}

		// The margin is added rather than assigned, so an incoming bonus keeps counting, and a
		// lost duel lowers it or makes it negative.
		lastPassBonus = lastPassBonus + (OffenceMax - DefenceMax);

		degreesOfSuccess[1] = lastPassBonus;

		// From here sp refers to the shooter rather than the initiator.
		sp = shooter.GetComponent<FieldPlayer>();
		FieldPlayer sb2p = sideBackInCutInShotScene.GetComponent<FieldPlayer>();

		Defence = (int)(GetParameter(sb2p, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEF_SPEED_RATIO").floatValue);				//DSPDレシオ
		Offence = (int)(GetParameter(sp, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_ATK_SPEED_RATIO").floatValue);				//SPDレシオ

		OffenceMax = (int)UnityEngine.Random.Range(Offence, Offence * randomAdjuster);

		// Slot 2 records the carried bonus plus the shooter's roll before any skill intensity is
		// added.
		degreesOfSuccess[2] = lastPassBonus + OffenceMax;

		DefenceMax = (int)UnityEngine.Random.Range(Defence, Defence * randomAdjuster);

		bool shooterUseSkill = false;
		bool cutInSkillFired = false;

		Player.SkillID tempSkillID = Player.SkillID.CutInShot;
		int tempIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;

		int tempValue = 0;

		// The cut-in shot skill, or the higher-ratio variant GetHigherSkillRatios returns, is
		// tried first.
		if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sp, Player.SkillID.CutInShot))
		{
			tempValue = skillSet.Value;
			tempSkillID = skillSet.Id;
			tempIntensityRatio = skillSet.IntensityRatio;
		}

		if (tempValue > 0)
		{
			int random = UnityEngine.Random.Range(0, 100);
			// The log entry lists the skill, the draw, the ratio and the multiplier, separated by
			// commas.
			useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = tempSkillID + "," + random + "," + tempValue + "," + sp.GetSkillRatioMutiplier();
			// The ratio acts as a percent chance against a draw of 0 to 99: a ratio of 30 fires on
			// 30 of the 100 possible draws.
			if (random < tempValue)
			{
				shooterUseSkill = true;
				// cutInSkillFired records that the cut-in skill itself fired. It later skips the covering
				// defence and the loss check, so the shot then always goes ahead.
				cutInSkillFired = true;
				shooterUsedSkill = tempSkillID;
				usedBaseSkills.shooterUsedSkill_base = Player.SkillID.CutInShot;
				shooterSkillIntensityRatio = tempIntensityRatio;
			}
		}

		// A dribble-group skill gets a chance only if no cut-in skill fired, defaulting to plain
		// Dribbling unless a higher-level dribble skill is found.
		if (!shooterUseSkill)
		{
			tempSkillID = Player.SkillID.Dribbling;

			if (FinishPatternUtil.GetHigherSkillLevelsInGroup(out skillSet, sp, SkillGroupCategory.Dribble))
			{
				tempSkillID = skillSet.Id;
			}

			Player.SkillID baseSkillID = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, tempSkillID);
			tempIntensityRatio = FinishPatternUtil.GetIntensityRatio(baseSkillID, tempSkillID);

			tempValue = sp.GetSkillUseRatioByLogicID(tempSkillID);
			// The draw happens even when the ratio is 0, and then random < tempValue cannot hold,
			// so nothing fires.
			int random = UnityEngine.Random.Range(0, 100);
			if (tempValue > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = tempSkillID + "," + random + "," + tempValue + "," + sp.GetSkillRatioMutiplier();
			}
			if (random < tempValue)
			{
				shooterUseSkill = true;
				shooterUsedSkill = tempSkillID;
				usedBaseSkills.shooterUsedSkill_base = tempSkillID;
				shooterSkillIntensityRatio = tempIntensityRatio;
			}
		}

		// Whichever skill fired adds its intensity to the shooter's roll before the comparison
		// with the side back.
		if (shooterUseSkill)
		{
			OffenceMax += sp.GetSkillIntensityByLogicID(tempSkillID, tempIntensityRatio);
			GainEXP(sp);
		}

		bool sbUseSprint = false;

		tempValue = 0;

		if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sb2p, Player.SkillID.Sprint))
		{
			tempValue = skillSet.Value;
		}

		// The side back's Sprint skill, if it fires, raises DefenceMax by its intensity and is
		// recorded.
		int rand = UnityEngine.Random.Range(0, 100);
		if (tempValue > 0)
		{
			useSkillChecking[(int)UseSkillIndex.SideBackSkillInCutInShotScene] = skillSet.Id + "," + rand + "," + tempValue + "," + sb2p.GetSkillRatioMutiplier();
		}
		if (rand < tempValue)
		{
			sbUseSprint = true;
			sideBackSkillInCutInShotScene = skillSet.Id;
			usedBaseSkills.sideBackSkillInCutInShotScene_base = Player.SkillID.Sprint;
			GainEXP(sb2p);
			DefenceMax += sb2p.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
		}

		// The stage two margin, including both skill boosts, is added to the carried bonus.
		lastPassBonus = lastPassBonus + (OffenceMax - DefenceMax);

		degreesOfSuccess[3] = lastPassBonus;

		// The winner gains experience, but energy is reduced only for a winner who used no skill.
		// A shooter who used a skill and won gains experience twice, once above and once here.
		if (OffenceMax > DefenceMax)
		{
			GainEXP(sp);
			if (!shooterUseSkill)
			{
				ReduceFieldPlayerEnergy(sp);
			}

		}
		else
		{
			GainEXP(sb2p);
			if (!sbUseSprint)
			{
				ReduceFieldPlayerEnergy(sb2p);
			}
		}

		// Stage three adds the whole carried bonus to the shooter's Control, so strong earlier
		// stages make this last duel easier.
		FieldPlayer fw2p = shooterOpponent.GetComponent<FieldPlayer>();

		Defence = (int)(GetParameter(fw2p, (int)FieldPlayer.parameterIDs.Defense) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_DEFENSE_RATIO_3").floatValue);
		Offence = (int)(GetParameter(sp, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CUTIN_SHOT_CONTROL_RATIO_2").floatValue) + lastPassBonus;

		OffenceMax = (int)UnityEngine.Random.Range(Offence, Offence * randomAdjuster);
		DefenceMax = (int)UnityEngine.Random.Range(Defence, Defence * randomAdjuster);

		tempValue = 0;

		if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, fw2p, Player.SkillID.DefenseCovering))
		{
			tempValue = skillSet.Value;
		}

		if (!cutInSkillFired)
		{
			int random = UnityEngine.Random.Range(0, 100);
			if (tempValue > 0)
			{
				useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = skillSet.Id + "," + random + "," + tempValue + "," + fw2p.GetSkillRatioMutiplier();
			}
			// When covering fires, defence is boosted and the shot is stopped whatever the rolls,
			// leaving lastPassBonus as the boosted margin.
			if (random < tempValue)
			{ 
				GainEXP(fw2p);
				DefenceMax += fw2p.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
				lastPassBonus = (OffenceMax - DefenceMax);
				shooterOpponentSkill = skillSet.Id;
				usedBaseSkills.shooterOpponentSkill_base = Player.SkillID.DefenseCovering;
				return false;
			}
		}

		// Without covering, only a strictly higher defence roll stops the shot; a tie lets it
		// through.
		if (!cutInSkillFired)
		{
			if (DefenceMax > OffenceMax)
			{
				lastPassBonus = OffenceMax - DefenceMax;
				return false;
			}
		}

		// The final margin replaces the accumulated bonus and is stored in slot 4 only on success.
		lastPassBonus = OffenceMax - DefenceMax;

		degreesOfSuccess[4] = lastPassBonus;

		return true;
	}

	/// <summary>
	/// Public entry points for the left and right versions of the side-back attack.
	/// </summary>
	public void LtoL_SideBackAttack()
	{
		SideToSide_SideBackAttack(Side.Left);
	}

	public void RtoR_SideBackAttack()
	{
		SideToSide_SideBackAttack(Side.Right);
	}

	/// <summary>
	/// Runs the side-back attack: it chooses roles for the flank, plays three build-up steps that
	/// pass lastPassBonus along, then resolves the shot and the keeper. The result lands in
	/// LevelOfSuccess as ShotFailed, ShotSaved or Goaled. reverseFlag is false for the left flank
	/// and true for the right.
	/// </summary>
	void SideToSide_SideBackAttack(Side side)
	{
		if (side == Side.Left)
		{
			reverseFlag = false;
		}
		else
		{
			reverseFlag = true;
		}

		// With four players in the own LastLine role the initiator is fixed at fieldPlayers[2] on
		// the left or [3] on the right; otherwise SelectItitiator chooses from role 10 or 11.
		int sideBackLength = team.roleIndex[(int)Team.Roles.LastLine].Length;


		if (side == Side.Left)
		{
			if (sideBackLength == 4)
			{
				initiator = team.fieldPlayers[2];

			}
			else
			{
				SelectItitiator(10, 4);
			}

			SelectInitiatorOpponent(5, 4);
			SelectLastPasser(2, 8);
			SelectLastPasserOpponent(9, 9);
			SelectShooter(4, 8);
			// The shooter's marker is chosen with the opposite Side value, so a left attack passes
			// Side.Right.
			SelectShooterOpponentInSideBackAttackSecene(Side.Right);

		}
		else
		{
			if (sideBackLength == 4)
			{
				initiator = team.fieldPlayers[3];
			}
			else
			{
				SelectItitiator(11, 4);

			}

			SelectInitiatorOpponent(4, 4);
			SelectLastPasser(2, 8);
			SelectLastPasserOpponent(9, 9);
			SelectShooter(5, 8);
			SelectShooterOpponentInSideBackAttackSecene(Side.Left);
		}

		// Order matters: SideBackVsForward sets lastPassBonus fresh, CenterHalfPass adds it to the
		// pass offence and replaces it with its own margin, and SideBackOffTheBall adds to it.
		SideBackVsForward();

		CenterHalfPass();

		SideBackOffTheBall();

		// The parameter referer is built on first use and reused by later attacks.
		if (sideBackAttackShotReferer == null)
		{
			sideBackAttackShotReferer = new PlayerParamReferer(SideBackAttackShotParameter);
		}

		// vsKeeper runs only when CanShoot succeeds, and Goal is called only for a beaten keeper.
		didSuccess = CanShoot(FinishPattern.ShotType.Kick, Player.SkillID.NULL, Player.SkillID.Shooting, Player.SkillID.CrossBonus, false, null, sideBackAttackShotReferer);

		if (!didSuccess)
		{
			LevelOfSuccess = FinishPattern.Result.ShotFailed;
		}
		else
		{
			didSuccess = vsKeeper(FinishPattern.ShotType.Kick, Player.SkillID.ControlShot, Player.SkillID.PunchingSave);

			if (didSuccess)
			{
				Goal();
				LevelOfSuccess = FinishPattern.Result.Goaled;
				Debug.LogWarning("Goaled");
			}
			else
			{
				LevelOfSuccess = FinishPattern.Result.ShotSaved;
			}
		}
	}

	/// <summary>
	/// Opening duel of the side-back attack: the initiator's Speed against initiatorOpponent's
	/// Speed, each scaled by its own constant.
	/// </summary>
	void SideBackVsForward()
	{
		int Offence, Defence;

		FieldPlayer sbp = initiator.GetComponent<FieldPlayer>();
		FieldPlayer fwp = initiatorOpponent.GetComponent<FieldPlayer>();

		Offence = (int)(GetParameter(sbp, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_INITIAL_SPEED_RATIO").floatValue); //SPDレシオ
		Defence = (int)(GetParameter(fwp, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FW_INITIAL_SPEED_RATIO").floatValue); //SPDレシオ

		Debug.Log("Offense Param = " + Offence);
		Debug.Log("Defense Param = " + Defence);

		int OffenceMax = (int)UnityEngine.Random.Range(Offence, Offence * randomAdjuster);
		int DefenceMax = (int)UnityEngine.Random.Range(Defence, Defence * randomAdjuster);

		if (OffenceMax > DefenceMax)
		{
			GainEXP(sbp);
			ReduceFieldPlayerEnergy(sbp);
		}
		else
		{
			ReduceFieldPlayerEnergy(fwp);
			GainEXP(fwp);
		}

		// Assigned, not added, so any bonus left over from an earlier pattern is discarded here.
		lastPassBonus = OffenceMax - DefenceMax;

		int tempValue = 0;

		// A fired Sprint adds its intensity straight to lastPassBonus after the winner is decided,
		// so it raises the bonus but never changes who gained experience. It also sets
		// initiaterUsedSkill, which SideBackOffTheBall checks.
		if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sbp, Player.SkillID.Sprint))
		{
			tempValue = skillSet.Value;
		}


		int random = UnityEngine.Random.Range(0, 100);
		if (Player.GetSkillUseRatioByLogicID(skillSet.Id, initiator.GetComponent<FieldPlayer>().ownedSkill) > 0)
		{
			useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = skillSet.Id + "," + random + "," + tempValue + "," + initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
		}
		if (random < tempValue)
		{
			initiaterUsedSkill = skillSet.Id;
			usedBaseSkills.initiaterUsedSkill_base = Player.SkillID.Sprint;
			lastPassBonus += sbp.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
			GainEXP(sbp);
		}

		// Slot 1 includes the sprint boost.
		degreesOfSuccess[1] = lastPassBonus;
	}

	/// <summary>
	/// Second step: the lastPasser's Control plus the carried bonus against lastPasserOpponent's
	/// Defense. For example, weighted Control 80, bonus 15 and weighted Defense 70 give an offence
	/// of 95, and rolls of 100 and 75 leave lastPassBonus at 25.
	/// </summary>
	public void CenterHalfPass()
	{
		FieldPlayer sb1p = lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer ck1p = lastPasser.GetComponent<FieldPlayer>();

		float DefenseCoef = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DH_DEFENSE_RATIO_IN_SIDE_ATTACK").floatValue;

		float ControlCoef = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CH_CONTROL_RATIO_IN_SIDE_ATTACK").floatValue;

		var Defence = (int)(GetParameter(sb1p, (int)FieldPlayer.parameterIDs.Defense) * DefenseCoef);

		var Offence = (int)(GetParameter(ck1p, (int)FieldPlayer.parameterIDs.Control) * ControlCoef) + lastPassBonus;

		Debug.Log("Center Half Param = " + Offence);
		Debug.Log("Opponent Param = " + Defence);

		var OffenceMax = (int)UnityEngine.Random.Range(Offence, Offence * randomAdjuster);
		var DefenceMax = (int)UnityEngine.Random.Range(Defence, Defence * randomAdjuster);

		if (OffenceMax > DefenceMax)
		{
			GainEXP(ck1p);
			ReduceFieldPlayerEnergy(ck1p);
		}
		else
		{
			ReduceFieldPlayerEnergy(sb1p);
			GainEXP(sb1p);
		}

		// The margin replaces the bonus, and slot 2 records it before TestAndEmitSkill adds
		// whatever it returns for a TechnicalPass attempt.
		lastPassBonus = OffenceMax - DefenceMax;

		degreesOfSuccess[2] = lastPassBonus;

		lastPassBonus += TestAndEmitSkill(ck1p, sb1p, Player.SkillID.TechnicalPass, ref lastPasserUsedSkill, ref usedBaseSkills.lastPasserUsedSkill_base, false);

	}

	/// <summary>
	/// Third step, with no opposing roll: the initiator's run off the ball adds to lastPassBonus
	/// through a second Sprint or Overlap skill and through weighted Speed and Assist.
	/// </summary>
	public void SideBackOffTheBall()
	{
		// Runs before the closing TestAndEmitSkill call, which writes into
		// exInitiatorUsedSkills[0].
		ExpandUsedSkills(1, ref exInitiatorUsedSkills, ref usedBaseSkills.exInitiatorUsedSkills_base);

		FieldPlayer sbp = initiator.GetComponent<FieldPlayer>();
		int speed = GetParameter(sbp, (int)FieldPlayer.parameterIDs.Speed);
		int asist = GetParameter(sbp, (int)FieldPlayer.parameterIDs.Assist);

		// A side back who already used a Sprint-category skill in SideBackVsForward repeats it
		// without a roll, and the log carries 100(H) markers in place of a draw and a ratio.
		if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Sprint, initiaterUsedSkill))
		{
			useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = initiaterUsedSkill + ", 100(H), 100(H)," + sbp.GetSkillRatioMutiplier();
			sideBackSecondSprint = initiaterUsedSkill;
			usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Sprint;
			lastPassBonus += sbp.GetSkillIntensityByLogicID(Player.SkillID.Sprint, initiaterUsedSkill);
		}
		else
		{
			int tempValue = 0;

			if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sbp, Player.SkillID.Sprint))
			{
				tempValue = skillSet.Value;
			}

			// One draw serves both the Sprint roll and the Overlap fallback.
			int random = UnityEngine.Random.Range(0, 100);
			if (tempValue > 0)
			{
				useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = skillSet.Id + "," + random + ", " + tempValue + "," + sbp.GetSkillRatioMutiplier();
			}

			// Overlap is tried only when the Sprint ratio is exactly zero; a nonzero Sprint ratio
			// that misses its roll gets no second chance.
			if (tempValue == 0)
			{
				tempValue = 0;

				if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, sbp, Player.SkillID.Overlap))
				{
					tempValue = skillSet.Value;
				}

				if (tempValue > 0)
				{
					useSkillChecking[(int)UseSkillIndex.SideBackSecondSprint] = skillSet.Id + "," + random + ", " + tempValue + "," + sbp.GetSkillRatioMutiplier();
				}

				if (random < tempValue)
				{
					sideBackSecondSprint = skillSet.Id;
					usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Overlap;
					lastPassBonus += sbp.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
					GainEXP(sbp);
				}
			}
			else
			{
				if (random < tempValue)
				{
					sideBackSecondSprint = skillSet.Id;
					usedBaseSkills.sideBackSecondSprint_base = Player.SkillID.Sprint;
					lastPassBonus += sbp.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
					GainEXP(sbp);
				}
			}
		}

		speed = (int)(speed * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_SPEED_RATIO").floatValue); //SBのスピードレシオ
		asist = (int)(asist * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SIDEBACK_ASSIST_RATIO").floatValue);

		// Only the speed part is randomized, from speed up to speed times randomAdjuster, while
		// assist is added unchanged. With weighted speed 60, assist 40 and a rate of 1, the bonus
		// grows by at least 100.
		int adjS = UnityEngine.Random.Range(speed, (int)(speed * randomAdjuster));

		int OffenceMax = (int)((asist + adjS) * MatchConstantDataManager.GetFloat("LASTPASS_SIDEBACK_ATTACK_OFFENSE_ADVANCE_RATE", 1f));

		lastPassBonus += OffenceMax;

		// Slot 3 is recorded before the final TechnicalPass check, which is given no opponent.
		degreesOfSuccess[3] = lastPassBonus;


		lastPassBonus += TestAndEmitSkill(sbp, null, Player.SkillID.TechnicalPass, ref exInitiatorUsedSkills[0], ref usedBaseSkills.exInitiatorUsedSkills_base[0], false);

	}


	/// <summary>
	/// Sets shooterOpponent and the cut-scene defenders from fixed fieldPlayers indexes chosen by
	/// the defending LastLine count and the given side. Count 2 sets only defender A, count 3 sets
	/// A and B, and count 4 sets A, B and C. Defenders left unset, and every field for any other
	/// count, keep their previous values.
	/// </summary>
	void SelectShooterOpponentInSideBackAttackSecene(Side side)
	{

		GameObject player;

		Team defendingTeam;

		int i = 0, addY = 0;

		if (team == playerTeam)
		{
			defendingTeam = opposingTeam;
		}
		else
		{
			defendingTeam = playerTeam;
		}

		player = defendingTeam.fieldPlayers[0];

		int sideBackLength = defendingTeam.roleIndex[(int)Team.Roles.LastLine].Length;

		if (side == Side.Left)
		{
			if (sideBackLength == 2)
			{
				shooterOpponent = defendingTeam.fieldPlayers[1];
				defenderAinCutScene = defendingTeam.fieldPlayers[0];
			}
			else if (sideBackLength == 3)
			{
				shooterOpponent = defendingTeam.fieldPlayers[2];
				defenderAinCutScene = defendingTeam.fieldPlayers[0];
				defenderBinCutScene = defendingTeam.fieldPlayers[1];
			}
			else if (sideBackLength == 4)
			{
				shooterOpponent = defendingTeam.fieldPlayers[1];
				defenderAinCutScene = defendingTeam.fieldPlayers[2];
				defenderBinCutScene = defendingTeam.fieldPlayers[0];
				defenderCinCutScene = defendingTeam.fieldPlayers[3];
			}

		}
		else if (side == Side.Right)
		{
			if (sideBackLength == 2)
			{
				shooterOpponent = defendingTeam.fieldPlayers[0];
				defenderAinCutScene = defendingTeam.fieldPlayers[1];
			}
			else if (sideBackLength == 3)
			{
				shooterOpponent = defendingTeam.fieldPlayers[0];
				defenderAinCutScene = defendingTeam.fieldPlayers[2];
				defenderBinCutScene = defendingTeam.fieldPlayers[1];
			}
			else if (sideBackLength == 4)
			{
				shooterOpponent = defendingTeam.fieldPlayers[0];
				defenderAinCutScene = defendingTeam.fieldPlayers[3];
				defenderBinCutScene = defendingTeam.fieldPlayers[1];
				defenderCinCutScene = defendingTeam.fieldPlayers[2];
			}
		}
	}

	/// <summary>
	/// Chooses the dribbler, stored in shooter, from all own players by weighted Agility, Speed and
	/// Control plus the Dribbling skill ratio.
	/// </summary>
	void SelectDribbler()
	{
		Debug.Log("Select Dribbler");

		GameObject target;

		int skillParam = 0, value = 0, param = 0;

		foreach (int no in team.roleIndex[(int)Team.Roles.All])		//Shooter
		{
			target = team.fieldPlayers[no];

			playerParam = target.GetComponent<FieldPlayer>();

			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Agility) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue) + //ドリブル係数1：俊敏
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue) + //ドリブル係数2：速度
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);   //ドリブル係数3：操作

			value = 0;
			if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.Dribbling))
			{
				value = skillSet.Value;
			}
			if (value > 0)
			{
				Debug.Log(target + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Dribbling));
				param += value;
			}

			Debug.Log(target + "'s Parameter = " + param);

			// The score is randomized up to playerSelectRandomFactor times itself before
			// comparing.
			param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);

			// Since skillParam starts at 0, the first positive score always takes over, and later
			// ones need a strictly higher score, so ties keep the earlier player. The null check
			// gives a pick even when no score is positive, unless shooter already held a player.
			if (param > skillParam)
			{
				skillParam = param;
				shooter = target;
			}
			else if (shooter == null)
			{
				shooter = target;
			}
		}
	}

	/// <summary>
	/// Same scoring and pick rule as SelectDribbler, but over role 1 for the right side and role 0
	/// otherwise, with the skill weight built from cut-in dribble, dribbling and the dribble group
	/// total.
	/// </summary>
	void SelectCutInDribbler(Side leftOrRight)
	{
		Debug.Log("Select Dribbler");

		GameObject target;

		int skillParam = 0, cutInDribbleRatio = 0, param = 0;

		int index = 0;

		if (leftOrRight == Side.Left)
		{
			index = 0;
		}
		else if (leftOrRight == Side.Right)
		{
			index = 1;
		}

		foreach (int no in team.roleIndex[index])		//Shooter
		{
			target = team.fieldPlayers[no];

			playerParam = target.GetComponent<FieldPlayer>();

			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Agility) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_AGILITY_FACTOR").floatValue) + //ドリブル係数1：俊敏
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Speed) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_SPEED_FACTOR").floatValue) + //ドリブル係数2：速度
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLER_SELECT_CONTROL_FACTOR").floatValue);   //ドリブル係数3：操作

			cutInDribbleRatio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.CutInDribble);
			int dribblingRatio = playerParam.GetSkillUseRatioByLogicID(Player.SkillID.Dribbling);

			int dribbleGroupRatio = FinishPatternUtil.GetTotalRatioInGroup(playerParam, SkillGroupCategory.Dribble, Player.SkillID.Dribbling, Player.SkillID.CutInDribble);

			if (cutInDribbleRatio > 0)
			{
				Debug.Log(target + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.CutInDribble));
			}
			else if (dribblingRatio > 0)
			{
				Debug.Log(target + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.Dribbling));
			}

			// The cut-in dribble ratio counts in full and plain Dribbling at 60 percent: ratios of
			// 20 and 50 add 20 + 30 = 50, plus the group total.
			param += cutInDribbleRatio + (int)(dribblingRatio * 0.6f) + dribbleGroupRatio;

			Debug.Log(target + "'s Parameter = " + param);

			param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);
			if (param > skillParam)
			{
				skillParam = param;
				shooter = target;
			}
			else if (shooter == null)
			{
				shooter = target;
			}

		}
	}

	/// <summary>
	/// Picks the corner kicker into lastPasser from role roleID, skipping the current shooter so
	/// the two roles go to different players; the shooter should already be chosen.
	/// </summary>
	void SelectCornerKicker(int roleID)
	{
		Debug.Log("Select Corner Kicker");

		GameObject target;

		int skillParam = 0, value = 0, param = 0;

		foreach (int no in team.roleIndex[roleID])		//Cornerkicker
		{
			target = team.fieldPlayers[no];

			if(target != shooter)
			{
				playerParam = target.GetComponent<FieldPlayer>();

				param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_CONTROL_FACTOR").floatValue) +
					(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.ShotPower) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_KICK_FACTOR").floatValue) + //CKパス出人選択係数3：キック
					(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Assist) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CK_SELECT_ASSIST_FACTOR").floatValue);     //CKパス出人選択係数1：アシスト

				value = 0;
				if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.PinpointCross))
				{
					value = skillSet.Value;
				}

				// The skill bonus is the larger of the PinpointCross and TechnicalKick ratios, and
				// TechnicalKick is kept on a tie.
				if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.TechnicalKick) && skillSet.Value >= value)
				{
					value = skillSet.Value;
				}

				if (value > 0)
				{
					Debug.Log(target + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.PinpointCross));
					param += value;
				}

				Debug.Log(target + "'s Parameter = " + param);

				param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);

				if (param > skillParam)
				{
					skillParam = param;
					lastPasser = target;
				}
				else if (lastPasser == null)
				{
					lastPasser = target;
				}
			}
		}
	}

	/// <summary>
	/// Picks the free-kick taker into shooter from all own players by weighted Control, ShotPower
	/// and Toughness plus the SpinlessShot ratio, using the same pick rule as SelectDribbler.
	/// </summary>
	void SelectFreeKicker()
	{
		Debug.Log("Select Free Kicker");

		GameObject target;

		int skillParam = 0, value = 0, param = 0;

		foreach (int no in team.roleIndex[(int)Team.Roles.All])		//Shooter
		{
			target = team.fieldPlayers[no];

			playerParam = target.GetComponent<FieldPlayer>();

			param = (int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Control) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_CONTROL_FACTOR").floatValue) +
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.ShotPower) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_KICK_FACTOR").floatValue) + //FKシューター選択係数3：キック
				(int)(GetParameter(playerParam, (int)FieldPlayer.parameterIDs.Toughness) * DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("FK_SELECT_TOUGHNESS_FACTOR").floatValue);     //FKシューター選択係数2：屈強

			value = 0;
			if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, playerParam, Player.SkillID.SpinlessShot))
			{
				value = skillSet.Value;
			}

			if (value > 0)
			{
				Debug.Log(target + " Has " + playerParam.GetSkillNameByLogicID(Player.SkillID.SpinlessShot));
				param += value;
			}

			Debug.Log(target + "'s Parameter = " + param);

			param = (int)UnityEngine.Random.Range(param, param * playerSelectRandomFactor);

			if (param > skillParam)
			{
				skillParam = param;
				shooter = target;
			}
			else if (shooter == null)
			{
				shooter = target;
			}
		}

		// shooter is passed by ref, so SelectFreeKickerGk can change it; it receives the best
		// outfield score, and its result sets isKeeperFk.
		isKeeperFk = SelectFreeKickerGk(skillParam, ref shooter);
	}

}
