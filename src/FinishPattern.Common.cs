/*
 * Shared pieces of the finish-pattern simulation: a field player's stat plus position bonus scaled
 * by current energy, energy drain, experience, foul and intercept rolls, goals recorded in
 * GameResult, the choice between header and kick, and the shooter-against-keeper duel in vsKeeper.
 * vsKeeper reads and writes state shared with the other partial parts, such as team, shooter,
 * lastPassBonus, savingRate, randomAdjuster and the skill bookkeeping. It stores
 * keeperBreakingPower and keeperToughness, which BreakTheKeeper compares, so vsKeeper must run
 * first. Tutorial matches, detected by isYaocho, push the skill rolls toward the user and force
 * the user's shot in.
 */
using UnityEngine;
using DataBase;

/*==============================================================
 * 【クラス名 】	:	FinishPattern
 * 【概　　要】	:	選手パラメタ・キーパー勝負・得点・ファウル・インターセプト等の共通処理
 *==============================================================
 */
public partial class FinishPattern : MonoBehaviour
{
	/*----------------------------------------------------------------
	 * パラメタ補正コールバック（FinishPattern.SkillsAndParams.csの実装を指す）
	 */
	PlayerParamReferer pr_cross_lastPasser = ApplyLastPassCrossAdvanceRate;
	PlayerParamReferer pr_cross_shooter = ApplyCanShootCrossAdvanceRate;
	PlayerParamReferer EarlyCrossPassParameter = ApplyLastPassEarlyCrossAdvanceRate;
	PlayerParamReferer EarlyCrossShotParameter = ApplyCanShootEarlyCrossAdvanceRate;
	PlayerParamReferer PostPlayShotParameter = ApplyCanShootSidePostPlayAdvanceRate;
	PlayerParamReferer SideBackAttackShotParameter = ApplyCanShootSideBackAttackAdvanceRate;
	PlayerParamReferer sideBackAttackShotReferer;

	/// <summary>
	/// Each read of these getters returns a new delegate to the matching calc method.
	/// </summary>
	PlayerParamSetter ps_2TopCounter_initiator { get { return CalcTwoTopCounterFirstPassParams; } }
	PlayerParamSetter pst_2TopCounter_lastPasser { get { return CalcTwoTopCounterLastPassParams; } }
	PlayerParamSetter ps_2TopCounter_shooter { get { return CalcTwoTopCounterCanShootParams; } }
	PlayerParamSetterGk psgk_2TopCounter_keeper { get { return CalcTwoTopCounterShotParams; } }
	PlayerParamSetter pst_tikitaka_lastPasser { get { return CalcTikiTakaLastPassParams; } }
	PlayerParamSetter pss_tikitaka_shooter { get { return CalcTikiTakaCanShootParams; } }
	PlayerParamSetterGk psgk_tikitaka_keeper { get { return CalcTikiTakaShotParams; } }

	/// <summary>
	/// 選手のパラメタ（能力値＋ポジションボーナス）を元気の割合で返す.
	/// </summary>
	/// <param name="parameterIDsIndex">FieldPlayer.parameterIDsの値</param>
	int GetParameter(FieldPlayer fieldPlayer, int parameterIDsIndex)
	{
		// An unknown id falls through with 0.
		int value = 0;
		switch ((FieldPlayer.parameterIDs)parameterIDsIndex)
		{
		case FieldPlayer.parameterIDs.ShotPower:	value = fieldPlayer.ShotPower + fieldPlayer.ShotBonus;		break;
		case FieldPlayer.parameterIDs.Header:		value = fieldPlayer.Header + fieldPlayer.HeaderBonus;		break;
		case FieldPlayer.parameterIDs.Speed:		value = fieldPlayer.Speed + fieldPlayer.SpeedBonus;			break;
		case FieldPlayer.parameterIDs.Toughness:	value = fieldPlayer.Toughness + fieldPlayer.ToughnessBonus;	break;
		case FieldPlayer.parameterIDs.Agility:		value = fieldPlayer.Agility + fieldPlayer.AgilityBonus;		break;
		case FieldPlayer.parameterIDs.Assist:		value = fieldPlayer.Assist + fieldPlayer.AssistBonus;		break;
		case FieldPlayer.parameterIDs.Control:		value = fieldPlayer.Control + fieldPlayer.ControlBonus;		break;
		case FieldPlayer.parameterIDs.Defense:		value = fieldPlayer.Defense + fieldPlayer.DefenseBonus;		break;
		}
		// For example, stat 60 plus bonus 20 at half of Player.MAX_ENERGY gives 40, and the cast
		// truncates.
		return (int)(value * fieldPlayer.Energy / Player.MAX_ENERGY);
	}

	/// <summary>
	/// キーパーの能力値を元気の割合で返す.
	/// </summary>
	int GKParam(GoalKeeper goalKeeper, int value)
	{
		// Uses the same energy scaling as GetParameter but adds no bonus; the caller passes the
		// raw stat.
		return (int)(value * goalKeeper.Energy / Player.MAX_ENERGY);
	}

	/// <summary>
	/// 競り合い一回分の消耗. スタミナが高いほど減りが少ない.
	/// </summary>
	void ReduceFieldPlayerEnergy(FieldPlayer fieldPlayer)
	{
		// Each contest costs MAX_ENERGY divided by stamina plus bonus, so stamina 50 with bonus 0
		// costs a fiftieth of full energy, floored at 0.
		fieldPlayer.Energy = Mathf.Max(0f, fieldPlayer.Energy - Player.MAX_ENERGY / (fieldPlayer.Stamina + fieldPlayer.StaminaBonus));
	}

	/// <summary>
	/// 追い込まれた選手はスキルの強度分だけ元気を失う.
	/// </summary>
	void ChasedAndTired(int intensity, FieldPlayer fieldPlayer)
	{
		fieldPlayer.Energy = Mathf.Max(0f, fieldPlayer.Energy - intensity);
	}

	/// <summary>
	/// キーパーがセーブしたシュートの威力が屈強さを上回った分、キーパーの元気が減る.
	/// </summary>
	void BreakTheKeeper()
	{
		GoalKeeper keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
		// Only the excess is lost: power 90 against toughness 70 costs the keeper 20 energy.
		if (keeperBreakingPower > keeperToughness)
		{
			keeper.Energy = Mathf.Max(0f, keeper.Energy - (keeperBreakingPower - keeperToughness));
		}
	}

	/// <summary>
	/// 勝負に勝った選手が試合の経験値を得る.
	/// </summary>
	void GainEXP(Player player)
	{
		// Adds the shared exp each call, so one duel can credit the same player more than once.
		player.GainedExp += exp;
	}

	/// <summary>
	/// 八百長：チュートリアルの試合はユーザー側に有利な結果に固定する.
	/// </summary>
	bool isYaocho()
	{
		UserData userData = GameStateManager.UserData.Value;
		if (userData == null)
		{
			return false;
		}
		// Only these two tutorial start states count, and missing user data means a normal match.
		return userData.tutorial == TutorialState.MATCH_PUSH_BUTTON_START || userData.tutorial == TutorialState.TRAINING_MATCH_PUSH_BUTTON_START;
	}

	/// <summary>
	/// 攻撃側のパラメタが守備側を上回った分（%）の確率で守備側がファウルする.
	/// </summary>
	bool isFauled(GameObject attacker, GameObject defender, int attackerParamID, int defenderParamID)
	{
		int margin = GetParameter(attacker.GetComponent<FieldPlayer>(), attackerParamID) - GetParameter(defender.GetComponent<FieldPlayer>(), defenderParamID);
		// Random.Range gives 0 to 99, so a margin of 15 fouls 15% of the time, 0 or less never
		// fouls and 100 or more always does.
		return Random.Range(0, 100) < margin;
	}

	/// <summary>
	/// インターセプトされたら守備側チームが攻守交代し、次のパターンで攻める.
	/// </summary>
	void Intercepted(int nextPatternId)
	{
		isIntercepted = true;
		// Possession flips to the other side before the next pattern is sent.
		team = (team == playerTeam ? opposingTeam : playerTeam);
		FinishPatternID = nextPatternId;
		// SendMessage calls the method named after the pattern enum value, so that name must be a
		// method on a component of this object.
		SendMessage(((Formation.FinishPattern)FinishPatternID).ToString());
	}

	/// <summary>
	/// 得点をGameResultに記録する. 得点者は選手のオブジェクト名（Nameはポジション名に書き換わる）.
	/// </summary>
	void Goal()
	{
		Player scorer = shooter.GetComponent<Player>();
		if (team == playerTeam)
		{
			// Slots are indexed by the score before the increment, so the first goal lands in slot
			// 0.
			GameResult.playerTeamsScoreres[GameResult.playerTeamScore] = shooter.name;
			GameResult.playerTeamScoredTime[GameResult.playerTeamScore] = whenItHappend;
			GameResult.playerTeamsScoreresList.Add(scorer.NumberInTheClub);
			GameResult.playerTeamScore++;
			GameResult.PlayerGoal();
		}
		else
		{
			GameResult.opposingTeamsScoreres[GameResult.opposingTeamScore] = shooter.name;
			GameResult.opposingTeamScoredTime[GameResult.opposingTeamScore] = whenItHappend;
			GameResult.opposingTeamsScoreresList.Add(scorer.NumberInTheClub);
			GameResult.opposingTeamScore++;
			GameResult.OpposingGoal();
		}
	}

	/// <summary>
	/// シュートとは逆サイド（side）のFWを一人選ぶ. 演出用.
	/// </summary>
	GameObject SelectAnotherSideForward(Side side)
	{
		int roleID = (side == Side.Left ? 4 : 5);
		// Returns the first player in that role who is not the shooter, or null if there is none.
		foreach (int id in team.roleIndex[roleID])
		{
			if (team.fieldPlayers[id] != shooter)
			{
				return team.fieldPlayers[id];
			}
		}
		return null;
	}

	/// <summary>
	/// ヘディングかキックかをヘディングとキックの比で選ぶ.
	/// </summary>
	ShotType SelectShotType(ShotType shotType, FieldPlayer fieldPlayer)
	{
		int header = GetParameter(fieldPlayer, (int)FieldPlayer.parameterIDs.Header);
		// The header chance is header over header plus shot power, so 30 and 70 give 30%; if both
		// are 0, Range(0,0) returns 0 and the kick wins.
		bool isHead = Random.Range(0, header + GetParameter(fieldPlayer, (int)FieldPlayer.parameterIDs.ShotPower)) < header;
		if (shotType == ShotType.DiveToCross)
		{
			return isHead ? ShotType.DivingHead : ShotType.DirectShot;
		}
		if (shotType == ShotType.KickOrHead)
		{
			return isHead ? ShotType.Head : ShotType.DirectShot;
		}
		// Other shot types are returned unchanged.
		return shotType;
	}

	private void SelectInitiatorOpponent(int roleID, int paramID)
	{
		SelectInitiatorOpponent(roleID, paramID, Player.SkillID.NULL);
	}

	private void SelectShooter(int roleID, int paramID)
	{
		SelectShooter(roleID, paramID, false, false);
	}

	/*==============================================================
	 * 【メソッド名 】	:	vsKeeper()
	 * 【概　　要】	:	シューター対キーパー. ゴールならtrue
	 *==============================================================
	 */
	bool vsKeeper(ShotType shotType, Player.SkillID logic_shooterSkill, Player.SkillID logic_keeperSkill, PlayerParamSetterGk paramSetCallback = null)
	{
		bool isShooterYaocho = false;
		bool isKeeperYaocho = false;
		// Only the user's side gets the fixed flag: the shooter when the user attacks, the keeper
		// otherwise.
		if (team == playerTeam)
		{
			isShooterYaocho = isYaocho();
		}
		else
		{
			isKeeperYaocho = isYaocho();
		}

		// ShortRange_FreeKick が二人目のキッカー (GK のこともある) に蹴らせるときは、その選手がシューター.
		if (secondKickersShot)
		{
			shooter = secondFreeKicker;
		}
		// The keeper always comes from the side that is not attacking.
		TheGoalKeeper = (team == playerTeam ? opposingTeam : playerTeam).goalKeeper;
		GoalKeeper keeper = TheGoalKeeper.GetComponent<GoalKeeper>();
		Player shooterScript = shooter.GetComponent<Player>();

		// ヘディングはヘッド対キーパーのジャンプ、それ以外は決定力(Agility)対セービング. キーパーのFKは屈強さ.
		bool isHead = (shotType == ShotType.Head || shotType == ShotType.DivingHead);
		int shooterPower;
		if (shooterScript is FieldPlayer)
		{
			shooterPower = GetParameter((FieldPlayer)shooterScript, (int)(isHead ? FieldPlayer.parameterIDs.Header : FieldPlayer.parameterIDs.Agility));
		}
		else
		{
			shooterPower = GKParam((GoalKeeper)shooterScript, ((GoalKeeper)shooterScript).Toughness);
		}
		shooterPower += lastPassBonus;
		// savingRate scales the keeper's energy-scaled stat before skills, and the cast truncates.
		int keeperPower = (int)(GKParam(keeper, isHead ? keeper.Jump : keeper.Saving) * savingRate);

		// As in CanShoot, the setter replaces both values and the bonus is added back on true.
		if (paramSetCallback != null && paramSetCallback(shooterScript, keeper, out shooterPower, out keeperPower, ref whichTypeOfShot))
		{
			shooterPower += lastPassBonus;
		}

		//////////Shooter's skill
		int skillUseRatio = 0;
		int intensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
		Player.SkillID skillID = logic_shooterSkill;
		Player.SkillID usedShooterSkill = Player.SkillID.NULL;
		// When this returns true, skillSet supplies the ratio, id and intensity used below;
		// otherwise the ratio stays 0 and no skill can fire.
		if (logic_shooterSkill != Player.SkillID.NULL && FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, logic_shooterSkill))
		{
			skillUseRatio = skillSet.Value;
			skillID = skillSet.Id;
			intensityRatio = skillSet.IntensityRatio;
		}
		int rand = Random.Range(0, 100);
		if (skillUseRatio > 0 && isShooterYaocho)
			rand = skillUseRatio - 1;
		if (skillUseRatio > 0)
		{
			// Logged as id, roll, ratio and multiplier whenever a skill could fire, whether it
			// hits or not.
			useSkillChecking[(int)UseSkillIndex.ShooterSecondSkill] = skillID + "," + rand + "," + skillUseRatio + "," + shooterScript.GetSkillRatioMutiplier();
		}
		if (rand < skillUseRatio)
		{
			shooterPower += shooterScript.GetSkillIntensityByLogicID(skillID, intensityRatio);
			usedShooterSkill = skillID;
			shooterSecondSkill = skillID;
			// The id passed in is kept as the base even when skillSet supplied a different skill.
			usedBaseSkills.shooterSecondSkill_base = logic_shooterSkill;
			GainEXP(shooterScript);
		}

		//////////Keeper's skill: a failed roll gets a fresh one on AnotherKeeperSkill, as the shooter's does in CanShoot.
		skillUseRatio = 0;
		intensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
		skillID = logic_keeperSkill;
		Player.SkillID keeperBaseSkill = logic_keeperSkill;
		if (logic_keeperSkill != Player.SkillID.NULL && FinishPatternUtil.GetHigherSkillRatios(out skillSet, keeper, logic_keeperSkill))
		{
			skillUseRatio = skillSet.Value;
			skillID = skillSet.Id;
			intensityRatio = skillSet.IntensityRatio;
		}
		rand = Random.Range(0, 100);
		if (skillUseRatio > 0 && isKeeperYaocho)
			rand = skillUseRatio - 1;
		if (rand >= skillUseRatio)
		{
			// A replacement skill also brings back its intensity ratio and base skill through the
			// ref arguments.
			Player.SkillID anotherSkill = AnotherKeeperSkill(logic_keeperSkill, skillID, keeper, ref intensityRatio, ref keeperBaseSkill);
			if (anotherSkill != Player.SkillID.NULL)
			{
				skillID = anotherSkill;
				skillUseRatio = keeper.GetSkillUseRatioByLogicID(anotherSkill);
				// The tutorial flag is not applied to this new roll.
				rand = Random.Range(0, 100);
			}
		}
		if (skillUseRatio > 0)
		{
			useSkillChecking[(int)UseSkillIndex.KeeperSkill] = skillID + "," + rand + "," + skillUseRatio + "," + keeper.GetSkillRatioMutiplier();
		}
		// A PunchingBeat shot makes the keeper's punching skill useless.
		if (rand < skillUseRatio && BeatTheKeeperSkill(usedShooterSkill, skillID))
		{
			keeperPower += keeper.GetSkillIntensityByLogicID(skillID, intensityRatio);
			keeperSkill = skillID;
			usedBaseSkills.keeperSkill_base = keeperBaseSkill;
			GainEXP(keeper);
		}

		// Saved before the random spread so BreakTheKeeper can compare it with the keeper's
		// toughness.
		keeperBreakingPower = shooterPower;
		keeperToughness = GKParam(keeper, keeper.Toughness);

		// Each side draws from its power up to power times randomAdjuster, so 100 with 1.2 draws
		// in 100 to 120; a tie goes to the keeper.
		int shooterRandom = (int)Random.Range(shooterPower, shooterPower * randomAdjuster);
		int keeperRandom = (int)Random.Range(keeperPower, keeperPower * randomAdjuster);
		// The margin is stored even when the fixed flag decides the result.
		degreesOfSuccess[5] = shooterRandom - keeperRandom;

		// Under the fixed-result flag the user's shot goes in whatever the draw, as in CanShoot.
		if (shooterRandom > keeperRandom || isShooterYaocho)
		{
			// This win's exp comes on top of any exp from the skill above.
			GainEXP(shooterScript);
			return true;
		}
		GainEXP(keeper);
		return false;
	}
}
