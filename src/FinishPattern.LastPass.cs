/*
 * Settles the last pass of a finishing attack as a contest between the passer and the marking
 * opponent. The result goes into the class's lastPassBonus and into degreesOfSuccess[2] and [3].
 * LastPass looks up per-pattern attack and defence rates, builds both sides' totals and lets
 * optional callbacks replace or adjust them. It then rolls the opponent's skill and a possible
 * chasing skill before the passer's own skill. If the passer's skill fires it returns with a
 * skill-based bonus; otherwise both totals are randomised and compared. Both methods add the
 * incoming lastPassBonus to the passer's total and then overwrite it.
 */
using UnityEngine;
using System;



public partial class FinishPattern : MonoBehaviour
{
	/// <summary>
	/// Settles the final pass: the passer against the marking opponent. Always returns true;
	/// the outcome is left in lastPassBonus and degreesOfSuccess[2] and [3].
	/// </summary>
	bool LastPass(int paramID, int defParamID, Player.SkillID logic_skillID, Player.SkillID opponentSkillID, bool isChasing, PlayerParamSetter paramSetCallback = null, PlayerParamReferer paramRefCallback = null)
	{
		FieldPlayer opponent = this.lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer passer = this.lastPasser.GetComponent<FieldPlayer>();

		// These base rates stand unless one of the pattern checks below matches. The short-pass
		// patterns replace only the attack rate, so their defence rate stays at the base value.
		float lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
		float lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("LAST_PASS_BASE_ATTACK_RATE").floatValue;

		int SkillRandomRatio = 0;
		int roll = 0;
		int AppliedSkillValue = 0;

		int paramAdvantage;
		int defAdvantage;
		bool isPasserYaocho = false;
		bool isOpponentYaocho = false;
		// Only one side can have its roll forced by isYaocho(), chosen by whether this.team is
		// playerTeam. A forced roll becomes ratio - 1, so any skill with a ratio above zero fires.
		if (this.team == this.playerTeam) {
			isPasserYaocho = this.isYaocho();
		} else {
			isOpponentYaocho = this.isYaocho();
		}

		bool chasedClipAdjustment = false;
		if (this.FinishPatternID == (int)Formation.FinishPattern.LtoC_EarlyCross || this.FinishPatternID == (int)Formation.FinishPattern.RtoC_EarlyCross) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("EARLY_CROSS_ATTACK_RATE").floatValue;
			lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("EARLY_CROSS_DEFENSE_RATE").floatValue;
		}
		if (this.FinishPatternID == (int)Formation.FinishPattern.CtoL_OneTwo || this.FinishPatternID == (int)Formation.FinishPattern.CtoR_OneTwo) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("ONE_TWO_ATTACK_RATE").floatValue;
			lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("ONE_TWO_DEFENSE_RATE").floatValue;
		}
		if (this.FinishPatternID == (int)Formation.FinishPattern.CtoC_Through) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("THROUGH_PASS_ATTACK_RATE").floatValue;
			lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("THROUGH_PASS_DEFENSE_RATE").floatValue;
		}
		if (this.FinishPatternID == (int)Formation.FinishPattern.LtoL_ShortPass || this.FinishPatternID == (int)Formation.FinishPattern.RtoR_ShortPass) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;
		}
		if (FinishPatternID == (int)Formation.FinishPattern.LtoC_Cross || FinishPatternID == (int)Formation.FinishPattern.RtoC_Cross) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CROSS_ATTACK_RATE").floatValue;
			lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CROSS_DEFENSE_RATE").floatValue;
		}
		if (FinishPatternID == (int)Formation.FinishPattern.LtoC_Cross_backpass || FinishPatternID == (int)Formation.FinishPattern.RtoC_Cross_backpass) {
			lastPassOffenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CROSS_BACKPASS_ATTACK_RATE").floatValue;
			lastPassDefenseYochoParam = DataBase.ManagerBase<MatchConstantDataManager,MatchConstantData>.Get("CROSS_BACKPASS_DEFENSE_RATE").floatValue;
		}

		// Example: Defense 50, defParam 40 and defence rate 0.5 give 50 + 20 = 70. Passer param 60
		// at rate 1.2, plus Assist 30 and bonus 10, gives 72 + 30 + 10 = 112.
		defAdvantage = GetParameter(opponent,(int)FieldPlayer.parameterIDs.Defense) + (int)(GetParameter(opponent,defParamID) * lastPassDefenseYochoParam);
		paramAdvantage = (int)(GetParameter(passer, paramID) * lastPassOffenseYochoParam)  + GetParameter(passer,(int)FieldPlayer.parameterIDs.Assist) + this.lastPassBonus;
		if (paramSetCallback != null) {
			// The setter overwrites both totals through out parameters. The bonus is added back
			// only when it returns true, so a false return leaves the passer's total without it.
			if (paramSetCallback(passer, opponent, out paramAdvantage, out defAdvantage, ref this.whichTypeOfShot)) {
				paramAdvantage += this.lastPassBonus;
			}
		}
		if (paramRefCallback != null) {
			// The bonus is taken off before the referer callback and added again afterwards, so
			// the callback adjusts the raw total only.
			paramAdvantage -= this.lastPassBonus;
			paramRefCallback(ref paramAdvantage, ref defAdvantage);
			paramAdvantage += this.lastPassBonus;
		}
		Debug.Log("Last Passer Param = " + paramAdvantage);
		Debug.Log("Opponent Param = " + defAdvantage);
		this.degreesOfSuccess[2] = paramAdvantage;

		#region 相手のスキル参照
		Player.SkillID opponentUsedSkill = Player.SkillID.Chasing;
		bool isFoundOpponentSkill = false;
		int intensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
		Player.SkillID baseSkillID = opponentSkillID;

		if (opponentSkillID != Player.SkillID.NULL) {
			SkillRandomRatio = 0;

			// GetHigherSkillRatios fills the class member skillSet. If the opponent's skill falls
			// in the Chasing category, the separate chasing roll below is switched off and the
			// skill counts as found.
			if( FinishPatternUtil.GetHigherSkillRatios(out skillSet, opponent, opponentSkillID) )
			{
				SkillRandomRatio = skillSet.Value;
				opponentSkillID = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
				if( FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Chasing, opponentSkillID) )
				{
					//一致したらスキルを無効に
					isChasing = false;
					isFoundOpponentSkill = true;
				}
			}

			// Roll is 0 to 99 and the skill fires when roll < ratio, so a ratio of 30 fires on
			// rolls 0 to 29. A failed roll clears isFoundOpponentSkill.
			roll = UnityEngine.Random.Range(0, 100);
			if (SkillRandomRatio > 0) {
				this.useSkillChecking[(int)UseSkillIndex.LastPasserOpponentSkill] = opponentSkillID.ToString() + "," + roll + "," + SkillRandomRatio + "," + opponent.GetSkillRatioMutiplier();
			}
			if (roll >= SkillRandomRatio) {
				isFoundOpponentSkill = false;
			} else {
				this.lastPasserOponentSkill = opponentSkillID;
				//固定スキルを保存
				usedBaseSkills.lastPasserOponentSkill_base = baseSkillID;
				opponentUsedSkill = opponentSkillID;
			}
		}

		// The chasing roll runs only while chasing is still wanted and no opponent skill is
		// stored. A success sets chasedClipAdjustment, and the chasing effect is applied further
		// down.
		if (isChasing && this.lastPasserOponentSkill == Player.SkillID.NULL) {
			SkillRandomRatio = 0;
			if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, opponent, Player.SkillID.Chasing)) {
				SkillRandomRatio = skillSet.Value;
				opponentUsedSkill = skillSet.Id;
				intensityRatio = skillSet.IntensityRatio;
			}
			roll = UnityEngine.Random.Range(0, 100);
			if (SkillRandomRatio > 0 && isOpponentYaocho) {
				roll = SkillRandomRatio - 1;
			}
			if (roll < SkillRandomRatio) {
				chasedClipAdjustment = true;

				//chasing minus condition
				this.lastPasserOponentSkill = opponentUsedSkill;

			}

			if (SkillRandomRatio > 0) {
				this.useSkillChecking[(int)UseSkillIndex.LastPasserOpponentSkill] = opponentUsedSkill.ToString() + "," + roll + "," + SkillRandomRatio + "," + opponent.GetSkillRatioMutiplier();
			}
		}
		#endregion
		// The opponent's roll and ratio are saved here because roll and SkillRandomRatio are
		// reused for the passer's skill.
		int opponentRoll = roll;
		int opponentSkillRandomRatio = SkillRandomRatio;

		#region 自分のスキル参照

		SkillRandomRatio = 0;
		AppliedSkillValue = 0;
		int tempIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
		Player.SkillID baseLogicSkillID = logic_skillID;
		if (logic_skillID != Player.SkillID.NULL) {
			SkillRandomRatio = passer.GetSkillUseRatioByLogicID(logic_skillID);
			tempIntensityRatio = FinishPatternUtil.GetIntensityRatio(logic_skillID, Player.SkillID.NULL);
			Formation.FinishPattern finishType = (Formation.FinishPattern)FinishPatternID;
			// In the TikiTaka patterns, a TechnicalPass-category skill at
			// exLastPasserUsedSkills[1] sets the ratio to 100, as long as the passer also has such
			// a skill. The passer's skill then always fires, apart from the roll forcing above.
			if (FinishPatternUtil.IsEqual(finishType, Formation.FinishPattern.LtoC_TikiTaka, Formation.FinishPattern.RtoC_TikiTaka)) {
				if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.TechnicalPass, exLastPasserUsedSkills[1]) && FinishPatternUtil.GetHigherSkillRatios(out skillSet, passer, Player.SkillID.TechnicalPass)) {
					SkillRandomRatio = 100;
					logic_skillID = skillSet.Id;
					tempIntensityRatio = skillSet.IntensityRatio;
					baseLogicSkillID = Player.SkillID.TechnicalPass;
				}
			}

			// With a zero chance for the given skill, AnotherLastPasserSkill looks for a follow-on
			// rule skill. It updates the intensity ratio and base skill ID by reference, and the
			// code switches to that skill when it finds one.
			if (SkillRandomRatio == 0) {
				Player.SkillID temporaryBaseIntensityRatioLogicId = logic_skillID;
				//続いて使用したruleSkillを検索
				Player.SkillID ruleSkillID = this.AnotherLastPasserSkill(logic_skillID, passer,ref tempIntensityRatio, ref temporaryBaseIntensityRatioLogicId);
				if (ruleSkillID != Player.SkillID.NULL) {
					//続いてルールスキルが見つかればスキル乱数と更新する
					SkillRandomRatio = passer.GetSkillUseRatioByLogicID(ruleSkillID);
					logic_skillID = ruleSkillID;
					baseLogicSkillID = temporaryBaseIntensityRatioLogicId;
				}
			}
		}

		roll = UnityEngine.Random.Range(0, 100);
		if (SkillRandomRatio > 0 && isPasserYaocho) {
			roll = SkillRandomRatio - 1;
		}
		// The log entry is written only when the passer owns the skill with a use ratio above
		// zero.
		if (logic_skillID != Player.SkillID.NULL && Player.GetSkillUseRatioByLogicID(logic_skillID, passer.ownedSkill) > 0) {
			this.useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = logic_skillID.ToString() + "," + roll + "," + SkillRandomRatio + "," + passer.GetSkillRatioMutiplier();
		}

		if (roll < SkillRandomRatio) {
			AppliedSkillValue = passer.GetSkillIntensityByLogicID(logic_skillID, tempIntensityRatio);
			Debug.Log(passer.GetSkillNameByLogicID(logic_skillID));
			Debug.Log("<color=lime>lastPasserUsedSkill =" +logic_skillID + "</color>");
			this.lastPasserUsedSkill = logic_skillID;
			//固定スキルを保存
			usedBaseSkills.lastPasserUsedSkill_base = baseLogicSkillID;

			GainEXP(passer);
			ReduceFieldPlayerEnergy(opponent);

			// A negative incoming bonus is thrown away rather than summed. Example: bonus -5,
			// param 112 and skill 20 give 132. With bonus 10 the result is 10 + 112 + 20 = 142.
			if (this.lastPassBonus < 0) {
				this.lastPassBonus = paramAdvantage + AppliedSkillValue;
			} else {
				//intensity考慮
				this.lastPassBonus += paramAdvantage + AppliedSkillValue;
			}
			
			this.degreesOfSuccess[3] = this.lastPassBonus;
		}
		#endregion

		// If the passer's skill is in the Overlap, Sprint or CounterAttack category, it cancels
		// every opponent skill effect, including chasing. The opponent's log slot is then filled
		// with a placeholder entry.
		bool isOverlapUsed = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Overlap, this.lastPasserUsedSkill);
		bool isSprintUsed = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Sprint, this.lastPasserUsedSkill);
		bool isCounterAttackUsed = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CounterAttack, this.lastPasserUsedSkill);
		if (isOverlapUsed || isSprintUsed || isCounterAttackUsed) {
			chasedClipAdjustment = false;
			isFoundOpponentSkill = false;
			this.lastPasserOponentSkill = Player.SkillID.NULL;
			usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.NULL;
			useSkillChecking [(int)UseSkillIndex.LastPasserOpponentSkill] = "-1(H),-1(H),-1(H),-1(H)";
		}
		// The log entry written here uses the opponent's roll and ratio, kept before the passer's
		// own roll.
		if (chasedClipAdjustment || isFoundOpponentSkill) {
			if (opponentSkillRandomRatio > 0) {
				this.useSkillChecking[(int)UseSkillIndex.LastPasserOpponentSkill] = opponentUsedSkill.ToString() + "," + opponentRoll + "," + opponentSkillRandomRatio + "," + opponent.GetSkillRatioMutiplier();		
			}
			this.lastPasserOponentSkill = opponentUsedSkill;
			//固定スキルを保存
			usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;

			// The chasing intensity is passed to ChasedAndTired, so the passer loses energy and
			// the opponent spends some as well.
			AppliedSkillValue = opponent.GetSkillIntensityByLogicID(Player.SkillID.Chasing,opponentUsedSkill);
			GainEXP(opponent);
			ChasedAndTired(AppliedSkillValue, passer);
			ReduceFieldPlayerEnergy(opponent);
		}

		// Once a passer skill has fired, the skill bonus set above stands and the random contest
		// is skipped.
		if (this.lastPasserUsedSkill != Player.SkillID.NULL) {
			return true;
		}


		// Each total is drawn between itself and itself times randomAdjuster, for example 112 to
		// 168 when randomAdjuster is 1.5. The comparison below uses a strict >, so ties go to the
		// opponent.
		int lastpasserCalculated = (int)UnityEngine.Random.Range(paramAdvantage, paramAdvantage * this.randomAdjuster);

		int opponentCalculated = (int)UnityEngine.Random.Range(defAdvantage, defAdvantage * this.randomAdjuster);

		if (lastpasserCalculated > opponentCalculated) {

			GainEXP(passer);
			ReduceFieldPlayerEnergy(passer);
		}
		else {
			ReduceFieldPlayerEnergy(opponent);
			GainEXP(opponent);
		}

		// The margin is the difference of the two draws. A stored opponent skill takes off its
		// intensity and costs the passer more energy: 150 - 120 - 15 = 15.
		if (this.lastPasserOponentSkill == Player.SkillID.NULL) {
			this.lastPassBonus = lastpasserCalculated - opponentCalculated;
		}
		else {
			GainEXP(opponent);

			ReduceFieldPlayerEnergy(passer);
			AppliedSkillValue = opponent.GetSkillIntensityByLogicID(this.lastPasserOponentSkill);
			this.lastPassBonus = lastpasserCalculated - opponentCalculated - AppliedSkillValue;
		}
		this.degreesOfSuccess[3] = this.lastPassBonus;
		return true;
	}

	/// <summary>
	/// Runs a contest with no skills for a high ball. The passer's toughness and agility face the
	/// opponent's toughness and defence, and the draw margin becomes lastPassBonus and
	/// degreesOfSuccess[3].
	/// </summary>
	bool PostPlayForHighBall()
	{
		int passerRoll;

		FieldPlayer opponent = this.lastPasserOpponent.GetComponent<FieldPlayer>();
		FieldPlayer passer = this.lastPasser.GetComponent<FieldPlayer>();

		int defAdvantage = GetParameter(opponent,(int)FieldPlayer.parameterIDs.Toughness) + GetParameter(opponent,(int)FieldPlayer.parameterIDs.Defense);
		// Toughness counts 1.25 times for the passer. Example: toughness 40 and agility 30 give 50
		// + 30 = 80, before the advance rate and bonus are applied.
		int paramAdvantage = (int)(GetParameter(passer,(int)FieldPlayer.parameterIDs.Toughness) * 1.25f) + GetParameter(passer,(int)FieldPlayer.parameterIDs.Agility);
		paramAdvantage = (int)(paramAdvantage * MatchConstantDataManager.GetFloat("LASTPASS_POSTPLAY_OFFENSE_ADVANCE_RATE", 1f)) + this.lastPassBonus;
		defAdvantage = (int)(defAdvantage * MatchConstantDataManager.GetFloat("LASTPASS_POSTPLAY_DEFENSE_ADVANCE_RATE", 1f));

		Debug.Log("Last Passer Param = " + paramAdvantage);
		Debug.Log("Opponent Param = " + defAdvantage);

		this.degreesOfSuccess[2] = paramAdvantage;

		// Both totals get the same upward spread from randomAdjuster as in LastPass, and ties
		// again go to the opponent.
		passerRoll = (int)UnityEngine.Random.Range(paramAdvantage, paramAdvantage * this.randomAdjuster);

		int opponentRoll = (int)UnityEngine.Random.Range(defAdvantage, defAdvantage * this.randomAdjuster);

		if (passerRoll > opponentRoll) {

			GainEXP(passer);
			ReduceFieldPlayerEnergy(passer);
		}
		else {
			ReduceFieldPlayerEnergy(opponent);
			GainEXP(opponent);
		}
		// The raw margin can be negative. LastPass throws away a negative bonus instead of adding
		// to it.
		this.lastPassBonus = passerRoll - opponentRoll;
		this.degreesOfSuccess[3] = this.lastPassBonus;

		return true;
	}
}
