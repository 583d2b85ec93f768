/*
 * Decides whether a shot attempt in a finishing pattern gets past the shooter's opponent, and
 * returns true if it does. The method runs in stages, and each stage may end it early. First the
 * defender rolls its skill, with an extra Sprint roll in the counter and dribble patterns. Then a
 * MayaClear roll, then overlap combos. Then the last passer and the shooter roll their skills,
 * which add intensity to lastPassBonus. Last comes a parameter contest with randomized rolls.
 * Results go into shared fields: lastPassBonus, degreesOfSuccess[4], LevelOfSuccess,
 * useSkillChecking, usedBaseSkills and the per-role used-skill fields. Every false return sets
 * LevelOfSuccess to Result.ShotFailed.
 */
using System.Linq;
using DataBase;
using UnityEngine;

public partial class FinishPattern : MonoBehaviour
{
    /// <summary>
    /// Each logic_* argument is the candidate skill for one role, and Player.SkillID.NULL means
    /// that role has none. The optional callbacks let the caller replace or adjust the two contest
    /// powers before the final rolls.
    /// </summary>
    private bool CanShoot(ShotType shotType, Player.SkillID logic_lastPasserSkill, Player.SkillID logic_shooterSkill, Player.SkillID logic_defenderSkill, bool addKeeper, PlayerParamSetter paramSetCallback = null, PlayerParamReferer paramRefCallback = null)
	{
        // rand is reused. For each skill check it holds a 0–99 roll, and at the end it holds the
        // shooter's randomized power.
        int rand, opponentRoll, skillUseRatio;

        ////////////Intensity of the shot
        int lastPasserIntensityRatio = 0, shooterIntensityRatio = 0, opponentIntensityRatio;
		int opponentSkillUseRatio = 0;
		//////////Added Intensity parameter
		int skillIntensity = 0;
		// When a Yaocho flag is true, the roll for that side's skill is forced to ratio - 1, so
		// the skill always fires. For example, a ratio of 30 gives rand 29, and 29 < 30.
		bool isLastPasserYaocho = false;
		bool isShooterOpponentYaocho = false;
		Player.SkillID anotherLastPasserSkill = Player.SkillID.NULL;
        bool invalidSecondLastPasserSkill = false;
        bool attackSkillFired = false;
        bool isDefenderSkillChasing = false;


        // Only one of the two Yaocho flags can be set. Which one depends on whether team equals
        // playerTeam.
        if (team == playerTeam)
        {
            isLastPasserYaocho = isYaocho();
        }
        else
        {
            isShooterOpponentYaocho = isYaocho();
        }

        FieldPlayer lastPlayerScript = lastPasser.GetComponent<FieldPlayer>();
		FieldPlayer shooterOpponentScript = shooterOpponent.GetComponent<FieldPlayer>();
		FieldPlayer shooterScript = shooter.GetComponent<FieldPlayer>();

        // This starts as Chasing and is replaced by the upgraded skill id when the defender's
        // Chasing is upgraded below. The Chasing intensity overload then uses it.
        Player.SkillID chasingModifiedDfSkill = Player.SkillID.Chasing;
        opponentIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
        // Keeps the defender's skill as passed in, so usedBaseSkills can record the base skill
        // even after logic_defenderSkill is swapped for an upgraded id.
        Player.SkillID originalDfSkill = logic_defenderSkill;
        if (logic_defenderSkill != Player.SkillID.NULL)
        {
            isDefenderSkillChasing = (logic_defenderSkill == Player.SkillID.Chasing);
            opponentSkillUseRatio = 0;

            // When GetHigherSkillRatios returns true, skillSet supplies the use ratio (Value), the
            // upgraded Id and its IntensityRatio. Without a match, opponentSkillUseRatio stays 0
            // and the defender skill cannot fire.
            if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterOpponentScript, logic_defenderSkill))
            {
                opponentSkillUseRatio = skillSet.Value;
                logic_defenderSkill = skillSet.Id;
                opponentIntensityRatio = skillSet.IntensityRatio;
                if (isDefenderSkillChasing)
                {
                    chasingModifiedDfSkill = skillSet.Id;
                }
            }
        }

        // Range(0, 100) yields 0–99, and a skill fires when rand < ratio. A ratio of 40 therefore
        // fires 40% of the time, 0 never fires, and 100 or more always fires.
        rand = UnityEngine.Random.Range(0, 100);	
		if (opponentSkillUseRatio > 0 && isShooterOpponentYaocho)
            rand = opponentSkillUseRatio - 1;

        // The log entry is written only when the ratio is positive. Its format is
        // "skill,rand,ratio,multiplier", and the same format is used for every slot in this
        // method.
        if (opponentSkillUseRatio > 0)
        {
            this.useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = string.Concat(new object[]
            {
            logic_defenderSkill,
            ",",
            rand,
            ",",
            opponentSkillUseRatio,
            ",",
            shooterOpponentScript.GetSkillRatioMutiplier()
            });
        }

		if (rand < opponentSkillUseRatio)
		{
			skillIntensity = shooterOpponentScript.GetSkillIntensityByLogicID(logic_defenderSkill, opponentIntensityRatio);
			shooterOpponentSkill = logic_defenderSkill;		
			this.usedBaseSkills.shooterOpponentSkill_base = originalDfSkill;
            // A Chasing defender gets its intensity from the Chasing overload using the modified
            // id. That intensity is passed to ChasedAndTired for the shooter.
            if (isDefenderSkillChasing)
            {
                skillIntensity = shooterOpponentScript.GetSkillIntensityByLogicID(Player.SkillID.Chasing, chasingModifiedDfSkill);
                shooterOpponentSkill = chasingModifiedDfSkill;
                this.usedBaseSkills.shooterOpponentSkill_base = Player.SkillID.Chasing;
                ChasedAndTired(skillIntensity, shooterScript);
            }
		}
		
		///////// Sprint Skill
        if (FinishPatternID == (int)Formation.FinishPattern.CtoC_Counter || FinishPatternID == (int)Formation.FinishPattern.CtoC_Dribble)
        {
            opponentSkillUseRatio = 0;
            if(FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterOpponentScript, Player.SkillID.Sprint))
            {
                opponentSkillUseRatio = skillSet.Value;
            }

            rand = UnityEngine.Random.Range(0, 100);
            if (opponentSkillUseRatio > 0)
            {
                this.useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = string.Concat(new object[]
                {
                    skillSet.Id,
                    ",",
                    rand,
                    ",",
                    opponentSkillUseRatio,
                    ",",
                    shooterOpponentScript.GetSkillRatioMutiplier()
                });
            }

            if (rand < opponentSkillUseRatio)
            {
                skillIntensity = shooterOpponentScript.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
                shooterOpponentSkill = skillSet.Id;
                this.usedBaseSkills.shooterOpponentSkill_base = Player.SkillID.Sprint;
                // A Sprint upgrade in the Chasing category sets this flag, which forces the
                // failure branch below. A plain Chasing skill would otherwise let the attempt
                // continue.
                if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Chasing, shooterOpponentSkill))
                {
                    ///// Prevent Chasing for each skill again.
                    invalidSecondLastPasserSkill = true;
                }
            }
        }

        // A Chasing-category skill on the opponent only tires the shooter and does not stop the
        // shot. Any other non-NULL opponent skill ends the attempt. degreesOfSuccess[4] becomes
        // degreesOfSuccess[3] minus the skill intensity; for example, 50 - 20 = 30.
        bool isOpponentUseChasing = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.Chasing, shooterOpponentSkill);
         
        if ((shooterOpponentSkill != Player.SkillID.NULL && !isOpponentUseChasing) || invalidSecondLastPasserSkill)
		{
            ReduceFieldPlayerEnergy(shooterScript);
            degreesOfSuccess[4] = degreesOfSuccess[3] - skillIntensity;
			LevelOfSuccess = Result.ShotFailed;
			// Only the opposing side's defender gains experience here, but both players lose
			// energy.
			if (team == opposingTeam)
				GainEXP(shooterOpponentScript);
			ReduceFieldPlayerEnergy(shooterOpponentScript);
			return false;
		}
		else
		{

            opponentSkillUseRatio = 0;
            skillIntensity = 0;
            // Compares the possibly upgraded defender id with SuperClear. A match opens a
            // MayaClear roll with its own rand.
            if (logic_defenderSkill == Player.SkillID.SuperClear)
            {
                rand = UnityEngine.Random.Range(0, 100);

                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterOpponentScript, Player.SkillID.MayaClear))
                {
                    opponentSkillUseRatio = skillSet.Value;
                }

                // The log condition checks the ratio in the defender's ownedSkill, not
                // opponentSkillUseRatio. An owned MayaClear is logged even when no upgrade was
                // found.
                if (Player.GetSkillUseRatioByLogicID(Player.SkillID.MayaClear, shooterOpponentScript.ownedSkill) > 0)
                {
                    this.useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = string.Concat(new object[]
                    {
                        Player.SkillID.MayaClear,
                        ",",
                        rand,
                        ",",
                        opponentSkillUseRatio,
                        ",",
                        shooterOpponentScript.GetSkillRatioMutiplier()
                    });
                }

                // A successful MayaClear ends the attempt the same way a defender skill does. It
                // also applies ChasedAndTired to the shooter with the MayaClear intensity.
                if (rand < opponentSkillUseRatio)
                {
                    skillIntensity = shooterOpponentScript.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
                    shooterOpponentSkill = skillSet.Id;
                    this.usedBaseSkills.shooterOpponentSkill_base = Player.SkillID.MayaClear;
                    if (team == opposingTeam)
						GainEXP(shooterOpponentScript);
                    ReduceFieldPlayerEnergy(shooterOpponentScript);
                    degreesOfSuccess[4] = degreesOfSuccess[3] - skillIntensity;
					ChasedAndTired(skillIntensity, shooterScript);
                    LevelOfSuccess = Result.ShotFailed;
                    return false;
                }
            }
			///////// Overlap
			opponentSkillUseRatio = 0;
            skillIntensity = 0;
			if (overlappedSkillRatio > 0)
			{
				// For Overlap, the roll column holds overlappedActiveSkillRatio rather than a
				// fresh random number.
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = string.Concat(new object[]
				{
				Player.SkillID.Overlap,
				",",
                overlappedActiveSkillRatio,
                ",",
				overlappedSkillRatio,
				",",
				shooterScript.GetSkillRatioMutiplier()
				});
			}
			// Overlap applies only while no shooter skill is recorded. It does not return, so the
			// last passer and shooter stages still run afterwards.
			if (defenderOverlapped && shooterUsedSkill == Player.SkillID.NULL)
			{
				Debug.Log(shooterScript.GetSkillNameByLogicID(Player.SkillID.Overlap));
				shooterUsedSkill = Player.SkillID.Overlap;
                this.usedBaseSkills.shooterUsedSkill_base = Player.SkillID.Overlap;
                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, Player.SkillID.Overlap))
                {
                    shooterUsedSkill = skillSet.Id;
                }
                skillIntensity = shooterScript.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
				shooterSkillIntensityRatio = skillSet.IntensityRatio;
                ReduceFieldPlayerEnergy(shooterOpponentScript);
                // A negative lastPassBonus is clamped to 0 before the skill intensity is added.
                // For example, -15 becomes 0, and adding 25 gives 25. The same clamp is used
                // before every attacking bonus.
                if (lastPassBonus < 0)
				{
					lastPassBonus = 0;
				}
				lastPassBonus += skillIntensity;
				degreesOfSuccess[4] = lastPassBonus;
				if (team == playerTeam)
					GainEXP(shooterScript);
            }
			
			///////////// Maya and Yoshida Overlap
			skillIntensity = 0;
			if (mayaOverlappedSkillRatio > 0) {
				useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = string.Concat(new object[]
				{
					Player.SkillID.MayaHead,
					",",
					mayaOverlappedSkillRatio,
					",",
					mayaOverlappedSkillRatio,
					",",
					shooterScript.GetSkillRatioMutiplier()
				});
			}
			// Because the Overlap branch sets shooterUsedSkill, this combo is skipped whenever the
			// regular Overlap fired. The second flag selects OVERLAP_YOSHIDA_MAYA, otherwise
			// MayaHead. The upgrade lookup always uses MayaHead.
			if ((mayaYoshidaOverlapped || mayaYoshidaOverlapped2) && shooterUsedSkill == Player.SkillID.NULL) {
				Player.SkillID overlapSkill = ((!mayaYoshidaOverlapped2) ? Player.SkillID.MayaHead : Player.SkillID.OVERLAP_YOSHIDA_MAYA);
                Debug.Log(shooterScript.GetSkillNameByLogicID(overlapSkill));
				shooterUsedSkill = overlapSkill;
                this.usedBaseSkills.shooterUsedSkill_base = overlapSkill;

                if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, Player.SkillID.MayaHead))
                {
                    shooterUsedSkill = skillSet.Id;
                }
                skillIntensity = shooterScript.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);
				shooterSkillIntensityRatio = skillSet.IntensityRatio;
                ReduceFieldPlayerEnergy(shooterOpponentScript);
                lastPassBonus += skillIntensity;
				degreesOfSuccess[4] = lastPassBonus;
				// The combo forces a header, or a diving header in the two early-cross patterns.
				// It then returns true at once, skipping the skill rolls and the parameter
				// contest.
				if(FinishPatternID == (int)Formation.FinishPattern.LtoC_EarlyCross || FinishPatternID == (int)Formation.FinishPattern.RtoC_EarlyCross)
					whichTypeOfShot = ShotType.DivingHead;
				else
					whichTypeOfShot = ShotType.Head;

                if (team == playerTeam)
                    GainEXP(shooterScript);

                return true;
			}
			
			////////////last passer
			skillIntensity = 0;
			lastPasserIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
			Player.SkillID originalLastPasserSkill = logic_lastPasserSkill;
			// The base skill recorded in usedBaseSkills. It changes when PostPlay is upgraded or
			// when a fallback skill is chosen.
			Player.SkillID lastPasserBaseSkill = logic_lastPasserSkill;

            if (logic_lastPasserSkill != Player.SkillID.NULL)
			{
                lastPasserIntensityRatio = FinishPatternUtil.GetIntensityRatio(logic_lastPasserSkill);

                if (logic_lastPasserSkill == Player.SkillID.PostPlay)
                {
                    if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, lastPlayerScript, Player.SkillID.PostPlay, Player.SkillID.PostPlay))
                    {
                        logic_lastPasserSkill = skillSet.Id;
                        lastPasserIntensityRatio = skillSet.IntensityRatio;
                        lastPasserBaseSkill = Player.SkillID.PostPlay;
                    }
                }

				skillUseRatio = lastPlayerScript.GetSkillUseRatioByLogicID(logic_lastPasserSkill);
				
				// A zero use ratio triggers AnotherLastPasserSkill. That call may update the
				// intensity ratio and, through key, the base skill. If it returns NULL, the ratio
				// stays 0 and the roll below cannot fire.
				if (skillUseRatio == 0)
				{
					Player.SkillID key = originalLastPasserSkill;
					anotherLastPasserSkill = AnotherLastPasserSkill(originalLastPasserSkill, lastPlayerScript, ref lastPasserIntensityRatio, ref key);
					if (anotherLastPasserSkill != Player.SkillID.NULL)
					{
						skillUseRatio = lastPlayerScript.GetSkillUseRatioByLogicID(anotherLastPasserSkill);
						logic_lastPasserSkill = anotherLastPasserSkill;
						lastPasserBaseSkill = key;
					}
				}
				// A last passer who already used a skill gets the ratio multiplied by 1.5 and
				// truncated. For example, 30 becomes 45, and 70 becomes 105, which always fires.
				if (lastPasserUsedSkill != Player.SkillID.NULL)
				{
					skillUseRatio = (int)(skillUseRatio * 1.5f);
				}
			}
			else
			{
				skillUseRatio = 0;
			}
			
			rand = UnityEngine.Random.Range(0, 100);	
			if (skillUseRatio > 0 && isLastPasserYaocho)
                rand = skillUseRatio - 1;

            if (rand < skillUseRatio)
            {
                skillIntensity = lastPlayerScript.GetSkillIntensityByLogicID(logic_lastPasserSkill, lastPasserIntensityRatio);
                Debug.Log(lastPlayerScript.GetSkillNameByLogicID(logic_lastPasserSkill));
				// Before the new skill is recorded, the earlier skill and its log entry move into
				// the second-skill slots, so the two most recent last-passer skills are kept.
				if(lastPasserUsedSkill != Player.SkillID.NULL)
					{
						useSkillChecking[(int)UseSkillIndex.LastPasserSecondSkill] = useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill];
                        lastPasserSecondSkill = lastPasserUsedSkill;
                        this.usedBaseSkills.lastPasserSecondSkill_base = this.usedBaseSkills.lastPasserUsedSkill_base;
					}
                useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = string.Concat(new object[]
				{
					logic_lastPasserSkill,
					",",
					rand,
					",",
					skillUseRatio,
					",",
                    lastPlayerScript.GetSkillRatioMutiplier()
                });
				lastPasserUsedSkill = logic_lastPasserSkill;
                this.usedBaseSkills.lastPasserUsedSkill_base = lastPasserBaseSkill;
                Debug.Log("<color=lime>lastPasserUsedSkill =" + logic_lastPasserSkill + "</color>");
                if (team == playerTeam)
					GainEXP(lastPlayerScript);
				ReduceFieldPlayerEnergy(lastPlayerScript);
				if (lastPassBonus < 0)
				{
					lastPassBonus = 0;
				}
				lastPassBonus += skillIntensity;
				// Once an attacking skill fires, the method is guaranteed to return true after the
				// contest, whatever the rolls are.
				attackSkillFired = true;
			}
			else if (logic_lastPasserSkill != Player.SkillID.NULL && Player.GetSkillUseRatioByLogicID(logic_lastPasserSkill, lastPlayerScript.ownedSkill) > 0)
            {
				useSkillChecking[(int)UseSkillIndex.LastPasserUsedSkill] = string.Concat(new object[]
				{
					logic_lastPasserSkill,
					",",
					rand,
					",",
					skillUseRatio,
					",",
                    lastPlayerScript.GetSkillRatioMutiplier()
                });
			}
			
			//////////Shooter's skill Correction
			skillUseRatio = 0;
			skillIntensity = 0;
			shooterIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
			Player.SkillID shooterBaseSkill = logic_shooterSkill;
			Player.SkillID originalShooterSkill = logic_shooterSkill;

            if (logic_shooterSkill != Player.SkillID.NULL)
			{
                shooterIntensityRatio = FinishPatternUtil.GetIntensityRatio(logic_shooterSkill);

                bool isFantasista = logic_shooterSkill == Player.SkillID.Fantasista;
                bool isDribbling = logic_shooterSkill == Player.SkillID.Dribbling;

                // Fantasista and Dribbling are each upgraded through the same GetHigherSkillRatios
                // call. No other shooter skill is upgraded here.
                if (isFantasista || isDribbling)
                {
                    if (isFantasista)
                    {
                        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, logic_shooterSkill, logic_shooterSkill))
                        {
                            logic_shooterSkill = skillSet.Id;
                            shooterIntensityRatio = skillSet.IntensityRatio;
                        }
                    }
                    else if (isDribbling)
                    {
                        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, logic_shooterSkill, logic_shooterSkill))
                        {
                            logic_shooterSkill = skillSet.Id;
                            shooterIntensityRatio = skillSet.IntensityRatio;
                        }
                    }
                }

				skillUseRatio = shooterScript.GetSkillUseRatioByLogicID(logic_shooterSkill);
                
                Formation.FinishPattern fp = (Formation.FinishPattern)FinishPatternID;
                // In the two-top counter patterns, a CounterAttack-category skill from the last
                // passer, possibly fired just above, forces a ratio of 100. The shooter's upgraded
                // CounterAttack then always fires.
                if (FinishPatternUtil.IsEqual(fp, Formation.FinishPattern.CtoL_TwoTopCounter, Formation.FinishPattern.CtoR_TwoTopCounter))
                {
                    if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CounterAttack, lastPasserUsedSkill))
                    {
                        if (FinishPatternUtil.GetHigherSkillRatios(out skillSet, shooterScript, Player.SkillID.CounterAttack))
                        {
                            skillUseRatio = 100;
                            logic_shooterSkill = skillSet.Id;
                            shooterIntensityRatio = skillSet.IntensityRatio;
                            shooterBaseSkill = Player.SkillID.CounterAttack;
                        }
                    }
                }
            }

            rand = UnityEngine.Random.Range(0, 100);	
			// The shooter's roll is forced by the last-passer Yaocho flag, not by a separate
			// shooter flag.
			if (skillUseRatio > 0 && isLastPasserYaocho)
                rand = skillUseRatio - 1;

            // On a miss, AnotherShooterSkill may supply a substitute skill with a new ratio and a
            // fresh roll. If it returns NULL, the missed rand is kept and the skill stays unfired.
            if (rand >= skillUseRatio)
				///////Another Last Step skill
			{
				Player.SkillID key = originalShooterSkill;
				logic_shooterSkill = AnotherShooterSkill(originalShooterSkill, logic_shooterSkill, shooterScript, ref shooterIntensityRatio, ref key);
				if (logic_shooterSkill != Player.SkillID.NULL)
				{
					shooterBaseSkill = key;
					skillUseRatio = shooterScript.GetSkillUseRatioByLogicID(logic_shooterSkill);
					rand = UnityEngine.Random.Range(0, 100);
				}
			}

            if (logic_shooterSkill != Player.SkillID.NULL && Player.GetSkillUseRatioByLogicID(logic_shooterSkill, shooterScript.ownedSkill) > 0)
			{
                useSkillChecking[(int)UseSkillIndex.ShooterUsedSkill] = string.Concat(new object[]
                {
                    logic_shooterSkill,
                    ",",
                    rand,
                    ",",
                    skillUseRatio,
                    ",",
                    shooterScript.GetSkillRatioMutiplier()
                });      
            }
            
            // The shooter skill is handled like the last-passer skill: the clamped bonus gains the
            // intensity, and attackSkillFired is set. It is the opponent, not the shooter, who
            // loses energy here.
            if (rand < skillUseRatio)
			{
				skillIntensity = shooterScript.GetSkillIntensityByLogicID(logic_shooterSkill, shooterIntensityRatio);
				Debug.Log(shooterScript.GetSkillNameByLogicID(logic_shooterSkill));
				shooterUsedSkill = logic_shooterSkill;
                this.usedBaseSkills.shooterUsedSkill_base = shooterBaseSkill;
                shooterSkillIntensityRatio = shooterIntensityRatio;
                if (team == playerTeam)
					GainEXP(shooterScript);
				ReduceFieldPlayerEnergy(shooterOpponentScript);
				if (lastPassBonus < 0)
				{
					lastPassBonus = 0;
				}
				lastPassBonus += skillIntensity;
				attackSkillFired = true;
			}
			// Both players lose energy once more, whether or not any skill fired.
			ReduceFieldPlayerEnergy(shooterScript);
			ReduceFieldPlayerEnergy(shooterOpponentScript);

            int shooterShootPower = 0;
            int opponentShootPower = 0;

            // The factors are read by key from MatchConstantDataManager, and each product is
            // truncated to int on its own. Only the shooter's side adds lastPassBonus. Shot types
            // not listed leave both powers at 0.
            switch (shotType)
			{
			// A counter shot is recorded as OneOnOne. The defender's speed and defense are set
			// against the shooter's speed and agility.
			case ShotType.Counter:
                shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Speed) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_SPEED_FACTOR").floatValue) + (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus;
                opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Speed) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_SPEED_FACTOR_D").floatValue) + (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("COUNTER_SHOT_DEFENSE_FACTOR_D").floatValue);
                whichTypeOfShot = ShotType.OneOnOne;
            break;
			case ShotType.Kick:
				shooterShootPower = GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) + lastPassBonus;
				opponentShootPower = GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense);
				whichTypeOfShot = ShotType.Kick;
				break;
			case ShotType.Head:
                shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue) + (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Toughness) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue) + lastPassBonus;
                opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Toughness) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
                whichTypeOfShot = ShotType.Head;
                break;
			// SelectShotType chooses between a diving header and the other diving option. The
			// formula is picked by the result, and whichTypeOfShot keeps that result.
			case ShotType.DiveToCross:
                whichTypeOfShot = SelectShotType(shotType, shooterScript);
                if (whichTypeOfShot == ShotType.DivingHead)
                {
                    shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_AGILITY_FACTOR").floatValue) + (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Header) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_HEADER_FACTOR").floatValue) + lastPassBonus;
                    opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Speed) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_HEADER_SPEED_FACTOR_D").floatValue);
                }
                else
                {
                    shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_AGILITY_FACTOR").floatValue) + (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Speed) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_SPEED_FACTOR").floatValue) + lastPassBonus;
                    opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Speed) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DIVING_VOLLEY_SPEED_FACTOR_D").floatValue);
                }
                break;
            // A control shot uses only the shooter's agility against the opponent's defense, and
            // it is recorded as Kick.
            case ShotType.ControlShot:
                shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus;
                opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue);
                whichTypeOfShot = ShotType.Kick;
                break;
            // If SelectShotType returns DirectShot, the control-shot factors apply; any other
            // result uses the header factors.
            case ShotType.KickOrHead:
                whichTypeOfShot = SelectShotType(shotType, shooterScript);
                if (whichTypeOfShot == ShotType.DirectShot)
                {
                    shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_AGILITY_FACTOR").floatValue) + lastPassBonus;
                    opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("CONTROL_SHOT_DEFENSE_FACTOR_D").floatValue);
                }
                else
                {
                    shooterShootPower = (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Agility) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_AGILITY_FACTOR").floatValue) + (int)(GetParameter(shooterScript, (int)FieldPlayer.parameterIDs.Toughness) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR").floatValue) + lastPassBonus;
                    opponentShootPower = (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Defense) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_DEFENSE_FACTOR_D").floatValue) + (int)(GetParameter(shooterOpponentScript, (int)FieldPlayer.parameterIDs.Toughness) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("HEADER_SHOT_TOUGHNESS_FACTOR_D").floatValue);
                }
                break;
			}
			
			// A delegate call always assigns its out parameters, so both powers are replaced
			// whatever the callback returns. The bonus is added back only when it returns true.
			if (paramSetCallback != null && paramSetCallback(shooterScript, shooterOpponentScript, out shooterShootPower, out opponentShootPower, ref whichTypeOfShot))
			{
				shooterShootPower += lastPassBonus;
			}
			
			// This callback sees the shooter's power without the bonus, and the bonus is added
			// back after it. For example, a power of 80 with a bonus of 20 is passed in as 60.
			if (paramRefCallback != null)
			{
				shooterShootPower -= lastPassBonus;
				paramRefCallback(ref shooterShootPower, ref opponentShootPower);
				shooterShootPower += lastPassBonus;
			}
			
			Debug.Log("Shooter Param = " + shooterShootPower);
			Debug.Log("Opponent Param = " + opponentShootPower);
			// A weaker shooter fails at once unless an attacking skill fired. Under Yaocho, the
			// shooter's power is instead raised to one above the opponent's.
			if (shooterShootPower < opponentShootPower && !attackSkillFired)
			{
                if (!isLastPasserYaocho)
                {
                    degreesOfSuccess[4] = degreesOfSuccess[3] - opponentShootPower;
                    ReduceFieldPlayerEnergy(shooterOpponentScript);
                    GainEXP(shooterOpponentScript);
                    LevelOfSuccess = Result.ShotFailed;
                    return false;
                }
                else
                {
                    shooterShootPower = opponentShootPower + 1;
                }
			}
			
			// 2nd Shooting Param Calculation concept is so that the minimum intensity is the parameter.
			
			rand = (int)UnityEngine.Random.Range(shooterShootPower, shooterShootPower * randomAdjuster);
			opponentRoll = (int)UnityEngine.Random.Range(opponentShootPower, opponentShootPower * randomAdjuster);

            // After an attacking skill, the attempt always succeeds. Any positive margin is added
            // on top of the skill bonus. For example, a bonus of 25 with rolls of 70 against 85
            // gives a margin of 0, so the bonus stays 25.
            if (attackSkillFired)
            {
                int margin = rand - opponentRoll;
                if (margin < 0)
                {
                    margin = 0;
                }
                lastPassBonus += margin;
                degreesOfSuccess[4] = lastPassBonus;
                return true;
            }

            // Only a strictly greater roll wins, so a tie fails. On a win, lastPassBonus is
            // replaced by the margin rather than added to; for example, 90 - 75 gives 15.
            if (rand > opponentRoll)
			{
				lastPassBonus = rand - opponentRoll;
				degreesOfSuccess[4] = lastPassBonus;
				ReduceFieldPlayerEnergy(shooterScript);
				GainEXP(shooterScript);
				return true;
			}
            else
			{
				// The deficit is taken from degreesOfSuccess[3]. Under the last-passer Yaocho
				// flag, the method still returns true after this.
				degreesOfSuccess[4] = degreesOfSuccess[3] - (opponentRoll - rand);
				if (isLastPasserYaocho)
				{
					Debug.LogWarning("Yaocho !!!!!!!!!!!!!!!!");
					ReduceFieldPlayerEnergy(shooterScript);
					GainEXP(shooterScript);
					return true;
				}
				else
				{
					ReduceFieldPlayerEnergy(shooterOpponentScript);
					LevelOfSuccess = Result.ShotFailed;
					GainEXP(shooterOpponentScript);
					return false;
				}
			}
		}
	}
}
