public partial class FinishPattern : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Returns false only when all three hold: the keeper's skill is in the PunchingSave category,
    /// the PunchingBeat group lookup succeeds, and some entry in that group has the shooter's skill
    /// as its id and is not limited for this FinishPatternID. In every other case, including a
    /// failed group lookup, the result is true. The lookup writes into the shared skillSet field,
    /// so any earlier contents of skillSet are replaced.
    /// </summary>
    private bool BeatTheKeeperSkill(Player.SkillID shooterSkill, Player.SkillID keeperSkill)
    {
        if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.PunchingSave, keeperSkill) && FinishPatternUtil.GetSkillSetInGroup(out this.skillSet, SkillGroupCategory.PunchingBeat))
        {
            for (int i = 0; i < this.skillSet.Count; i++)
            {
                SkillGroupData skillGroupData = this.skillSet.Datas<SkillGroupData>(i);
                // Both conditions apply to the same entry i. If the matching id is limited for
                // this finish pattern, the loop keeps scanning, and it ends with true when no
                // other entry qualifies.
                if (!skillGroupData.IsLimitFinishPattern(this.FinishPatternID) && shooterSkill == this.skillSet.Ids(i))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Chooses a substitute for the initiator's main skill. intensityRatio and usedBaseSkill are
    /// written for each candidate that is found, so the caller's ref values can change even when
    /// the method returns NULL. Every GetHigherSkillLevels call overwrites this.skillSet, so each
    /// candidate's Value, Id and IntensityRatio are copied out before the next call.
    /// </summary>
    private Player.SkillID AnotherInitiatorSkill(Player.SkillID mainInitiatorSkill, FieldPlayer thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
    {
        // The main skill's level is used only in the Regista branch, as the bar the best candidate
        // must reach.
        int skillLevelByLogicID = thisPlayer.GetSkillLevelByLogicID(mainInitiatorSkill);
        if (mainInitiatorSkill == Player.SkillID.Regista)
        {
            int bestLevel = 0;
            Player.SkillID bestSkill = Player.SkillID.NULL;
            // This Regista lookup also passes the main skill as an extra argument. The
            // pattern-specific lookups below pass only the base skill.
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Regista, mainInitiatorSkill))
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.Regista;
            }
            // In short-pass patterns, Dribbling and TechnicalPass compete with the Regista result.
            // Because the test is >=, a later candidate wins a tie. For example, Regista
            // alternative 3, Dribbling 3 and TechnicalPass 2 give Dribbling, since 3 >= 3 and 2 <
            // 3.
            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)this.FinishPatternID, Formation.FinishPattern.LtoL_ShortPass, Formation.FinishPattern.RtoR_ShortPass))
            {
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Dribbling) && this.skillSet.Value >= bestLevel)
                {
                    bestLevel = this.skillSet.Value;
                    bestSkill = this.skillSet.Id;
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.Dribbling;
                }
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalPass) && this.skillSet.Value >= bestLevel)
                {
                    bestLevel = this.skillSet.Value;
                    bestSkill = this.skillSet.Id;
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.TechnicalPass;
                }
            }
            else if (FinishPatternUtil.IsEqual((Formation.FinishPattern)this.FinishPatternID, Formation.FinishPattern.CtoL_OneTwo, Formation.FinishPattern.CtoR_OneTwo))
            {
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalPass) && this.skillSet.Value >= bestLevel)
                {
                    bestLevel = this.skillSet.Value;
                    bestSkill = this.skillSet.Id;
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.TechnicalPass;
                }
            }
            // The alternative replaces the main skill only if something was found (bestLevel > 0) and
            // its level is at least the player's level in the main skill, so an equal level still
            // prefers the alternative.
            if (bestLevel > 0 && bestLevel >= skillLevelByLogicID)
            {
                return bestSkill;
            }
        }
        // Unlike the Regista branch, this branch applies no level comparison. Any TechnicalPass
        // alternative found is returned. When the main skill is Regista and the threshold above
        // fails, this test is false, so the method returns NULL.
        if (mainInitiatorSkill == Player.SkillID.TechnicalPass && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalPass, mainInitiatorSkill))
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.TechnicalPass;
            return this.skillSet.Id;
        }
        return Player.SkillID.NULL;
    }

    /// <summary>
    /// Chooses a substitute for the last passer's skill. The first branch whose main skill matches
    /// and whose lookup succeeds decides the result, and no branch compares against the main
    /// skill's own level. The ref outputs are written whenever a candidate is found, even if NULL
    /// is returned afterwards.
    /// </summary>
    private Player.SkillID AnotherLastPasserSkill(Player.SkillID mainSkill, FieldPlayer thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
    {
        if (mainSkill == Player.SkillID.PinpointCross)
        {
            int bestLevel = 0;
            Player.SkillID bestSkill = Player.SkillID.NULL;
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.PinpointCross))
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.PinpointCross;
            }
            // Only corner-kick patterns let TechnicalKick compete, and it wins ties with the
            // PinpointCross result because the test is >=.
            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)this.FinishPatternID, Formation.FinishPattern.L_CornerKick, Formation.FinishPattern.R_CornerKick) && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalKick) && this.skillSet.Value >= bestLevel)
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.TechnicalKick;
            }
            // A candidate found with Value 0 leaves bestLevel at 0, so NULL is returned, yet
            // intensityRatio and usedBaseSkill already hold that candidate's values. The later
            // branches all test other main skills, so this one falls through to NULL.
            if (bestLevel > 0)
            {
                return bestSkill;
            }
        }
        if (mainSkill == Player.SkillID.KillerPass)
        {
            int bestLevel = 0;
            Player.SkillID bestSkill = Player.SkillID.NULL;
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.KillerPass))
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.KillerPass;
            }
            // This mirrors the PinpointCross branch: in short-pass patterns TechnicalPass can
            // displace the KillerPass result, and it wins ties.
            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)this.FinishPatternID, Formation.FinishPattern.LtoL_ShortPass, Formation.FinishPattern.RtoR_ShortPass) && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalPass) && this.skillSet.Value >= bestLevel)
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.TechnicalPass;
            }
            if (bestLevel > 0)
            {
                return bestSkill;
            }
        }
        if (mainSkill == Player.SkillID.PostPlay && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.PostPlay))
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.PostPlay;
            return this.skillSet.Id;
        }
        if (mainSkill == Player.SkillID.CutInDribble && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.CutInDribble))
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.CutInDribble;
            return this.skillSet.Id;
        }
        // The Overlap branch is an ordered fallback, not a level contest. For cross patterns
        // Sprint is tried first. For the backpass variants a Dribble-group skill is tried next.
        // Only after both is Overlap itself tried.
        if (mainSkill == Player.SkillID.Overlap)
        {
            Formation.FinishPattern finishPattern = (Formation.FinishPattern)this.FinishPatternID;
            if (FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.LtoC_Cross, Formation.FinishPattern.RtoC_Cross, Formation.FinishPattern.LtoC_Cross_backpass, Formation.FinishPattern.RtoC_Cross_backpass))
            {
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Sprint))
                {
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.Sprint;
                    return this.skillSet.Id;
                }
                // Only the backpass variants reach the Dribble group. The plain cross patterns
                // skip straight to the Overlap lookup when Sprint is absent.
                if (FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.LtoC_Cross_backpass, Formation.FinishPattern.RtoC_Cross_backpass) && FinishPatternUtil.GetHigherSkillLevelsInGroup(out this.skillSet, thisPlayer, SkillGroupCategory.Dribble))
                {
                    // A group skill has no single fixed base. The ratio is therefore computed from
                    // the group's base logic id paired with the found skill, while usedBaseSkill
                    // is set to the found skill itself rather than to that base.
                    Player.SkillID baseLogicSkillIdInGroup = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, this.skillSet.Id);
                    intensityRatio = FinishPatternUtil.GetIntensityRatio(baseLogicSkillIdInGroup, this.skillSet.Id);
                    usedBaseSkill = this.skillSet.Id;
                    return this.skillSet.Id;
                }
            }
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Overlap))
            {
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.Overlap;
                return this.skillSet.Id;
            }
        }
        if (mainSkill == Player.SkillID.CounterAttack && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.CounterAttack))
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.CounterAttack;
            return this.skillSet.Id;
        }
        if (mainSkill == Player.SkillID.TechnicalPass && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.TechnicalPass))
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.TechnicalPass;
            return this.skillSet.Id;
        }
        return Player.SkillID.NULL;
    }

    /// <summary>
    /// Chooses a substitute for the shooter's skill. Every candidate must reach at least the
    /// player's level in the main skill (&gt;=). Most lookups pass exceptedSkill as an extra
    /// argument. Branches are tried in order, and the first that succeeds returns, so the ref
    /// outputs reflect whichever candidate was accepted last.
    /// </summary>
    private Player.SkillID AnotherShooterSkill(Player.SkillID mainShooterSkill, Player.SkillID exceptedSkill, Player thisPlayer, ref int intensityRatio, ref Player.SkillID usedBaseSkill)
    {
        // This level is the bar for every candidate below. For example, with a main skill at level
        // 3, an alternative at level 3 is accepted and one at level 2 is rejected.
        int skillLevelByLogicID = thisPlayer.GetSkillLevelByLogicID(mainShooterSkill);
        if (mainShooterSkill == Player.SkillID.ControlShot && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.ControlShot, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.ControlShot;
            return this.skillSet.Id;
        }
        if (mainShooterSkill == Player.SkillID.CutInShot && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.CutInShot, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.CutInShot;
            return this.skillSet.Id;
        }
        if (mainShooterSkill == Player.SkillID.DirectShot)
        {
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.DirectShot, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
            {
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.DirectShot;
                return this.skillSet.Id;
            }
            // The second DirectShot fallback tries ControlShot, except in the two TwoTopCounter
            // patterns, where a DirectShot main skill with no qualifying DirectShot alternative
            // moves on to the later checks.
            Formation.FinishPattern finishPattern = (Formation.FinishPattern)this.FinishPatternID;
            if (!FinishPatternUtil.IsEqual(finishPattern, Formation.FinishPattern.CtoL_TwoTopCounter, Formation.FinishPattern.CtoR_TwoTopCounter) && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.ControlShot, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
            {
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.ControlShot;
                return this.skillSet.Id;
            }
        }
        if (mainShooterSkill == Player.SkillID.Dribbling && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Dribbling, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.Dribbling;
            return this.skillSet.Id;
        }
        if (mainShooterSkill == Player.SkillID.Fantasista)
        {
            int fantasistaLevel = thisPlayer.GetSkillLevelByLogicID(Player.SkillID.Fantasista);
            // Fantasista is passed twice here, once as the base skill and once as an extra
            // argument, together with exceptedSkill.
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Fantasista, Player.SkillID.Fantasista, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
            {
                intensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.Fantasista;
                return this.skillSet.Id;
            }
            // In CtoC_Counter, CounterAttack and Sprint compete. Each must reach both the main
            // level and fantasistaLevel.
            if (FinishPatternUtil.IsEqual((Formation.FinishPattern)this.FinishPatternID, Formation.FinishPattern.CtoC_Counter))
            {
                int bestLevel = 0;
                Player.SkillID bestSkill = Player.SkillID.NULL;
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.CounterAttack, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID && this.skillSet.Value >= fantasistaLevel)
                {
                    bestLevel = this.skillSet.Value;
                    bestSkill = this.skillSet.Id;
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.CounterAttack;
                }
                // Sprint needs a strictly higher level than the CounterAttack result, so
                // CounterAttack wins ties. For example, CounterAttack 4 and Sprint 4 give
                // CounterAttack, while Sprint 5 would replace it. This is the reverse of the tie
                // rule used in the other methods.
                if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.Sprint, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID && this.skillSet.Value >= fantasistaLevel && this.skillSet.Value > bestLevel)
                {
                    bestLevel = this.skillSet.Value;
                    bestSkill = this.skillSet.Id;
                    intensityRatio = this.skillSet.IntensityRatio;
                    usedBaseSkill = Player.SkillID.Sprint;
                }
                // If neither counter candidate qualified, control continues to the fantasistaLevel
                // check below.
                if (bestLevel > 0)
                {
                    return bestSkill;
                }
            }
            if (fantasistaLevel > skillLevelByLogicID)
            {
                // The ratio is looked up with Fantasista paired with NULL, and Fantasista itself
                // is returned as the skill.
                intensityRatio = FinishPatternUtil.GetIntensityRatio(Player.SkillID.Fantasista, Player.SkillID.NULL);
                usedBaseSkill = Player.SkillID.Fantasista;
                return Player.SkillID.Fantasista;
            }
        }
        // A Dribbling main skill reaches this check only after the Dribbling lookup above has
        // failed. A CutInDribble main skill reaches it directly, because no earlier branch handles
        // it.
        bool isDribbling = mainShooterSkill == Player.SkillID.Dribbling;
        bool isCutInDribble = mainShooterSkill == Player.SkillID.CutInDribble;
        // Dribbling and CutInDribble are passed as extra arguments alongside exceptedSkill. As
        // with Overlap in the last-passer method, the group base only feeds the ratio lookup, and
        // usedBaseSkill gets the found skill.
        if ((isDribbling || isCutInDribble) && FinishPatternUtil.GetHigherSkillLevelsInGroup(out this.skillSet, thisPlayer, SkillGroupCategory.Dribble, Player.SkillID.Dribbling, Player.SkillID.CutInDribble, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
        {
            Player.SkillID baseLogicSkillIdInGroup = FinishPatternUtil.GetBaseLogicSkillIdInGroup(SkillGroupCategory.Dribble, this.skillSet.Id);
            intensityRatio = FinishPatternUtil.GetIntensityRatio(baseLogicSkillIdInGroup, this.skillSet.Id);
            usedBaseSkill = this.skillSet.Id;
            return this.skillSet.Id;
        }
        if (mainShooterSkill == Player.SkillID.CounterAttack && FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisPlayer, Player.SkillID.CounterAttack, exceptedSkill) && this.skillSet.Value >= skillLevelByLogicID)
        {
            intensityRatio = this.skillSet.IntensityRatio;
            usedBaseSkill = Player.SkillID.CounterAttack;
            return this.skillSet.Id;
        }
        return Player.SkillID.NULL;
    }

    /// <summary>
    /// Only PunchingSave has a substitute. Every other keeper skill returns NULL straight away and
    /// leaves the ref values untouched.
    /// </summary>
    private Player.SkillID AnotherKeeperSkill(Player.SkillID mainKeeperSkill, Player.SkillID exceptedSkill, GoalKeeper thisKeeper, ref int skillIntensityRatio, ref Player.SkillID usedBaseSkill)
    {
        if (mainKeeperSkill == Player.SkillID.PunchingSave)
        {
            int skillLevelByLogicID = thisKeeper.GetSkillLevelByLogicID(mainKeeperSkill);
            int bestLevel = 0;
            Player.SkillID bestSkill = Player.SkillID.NULL;
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisKeeper, Player.SkillID.PunchingSave, exceptedSkill))
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                skillIntensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.PunchingSave;
            }
            // SuperSaving is looked up without exceptedSkill, unlike the PunchingSave lookup. With
            // the >= test it wins ties, so PunchingSave 2 and SuperSaving 2 give SuperSaving.
            if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, thisKeeper, Player.SkillID.SuperSaving) && this.skillSet.Value >= bestLevel)
            {
                bestLevel = this.skillSet.Value;
                bestSkill = this.skillSet.Id;
                skillIntensityRatio = this.skillSet.IntensityRatio;
                usedBaseSkill = Player.SkillID.SuperSaving;
            }
            // As in the initiator method, the chosen alternative must be found and must reach the
            // keeper's level in the main skill. Otherwise the result is NULL, but the ref values
            // may already have been overwritten.
            if (bestLevel > 0 && bestLevel >= skillLevelByLogicID)
            {
                return bestSkill;
            }
        }
        return Player.SkillID.NULL;
    }

    /// <summary>
    /// Decides whether the wide ball holder cuts inside, retreats, or does neither. There are two
    /// independent rolls in 0..99. The first compares against a capped cut-in rate; the second
    /// compares against an uncapped retreat rate. Patterns other than the two cross families get a
    /// cut-in base rate of 0.
    /// </summary>
    private FinishPattern.CutInOrRetreat SelectCutIn(FieldPlayer ballHolder, FieldPlayer receiverInCenter, FieldPlayer defenderInCenter, FinishPattern.Side leftOrRight)
    {
        int cutInBaseRate = 0;
        if (this.FinishPatternID == (int)Formation.FinishPattern.LtoC_Cross || this.FinishPatternID == (int)Formation.FinishPattern.RtoC_Cross)
        {
            cutInBaseRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_CROSS").intValue;
        }
        else if (this.FinishPatternID == (int)Formation.FinishPattern.LtoC_EarlyCross || this.FinishPatternID == (int)Formation.FinishPattern.RtoC_EarlyCross)
        {
            cutInBaseRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_BASE_RATE_IN_EARLY_CROSS").intValue;
        }
        int retreatBaseRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_RETREAT_BASE_RATE").intValue;
        int dribbleRatioSum = 0;
        int sideRole = 0;
        // These totals are computed up front even though killerPassRatio is used only in the
        // retreat roll, which early crosses never reach.
        int killerPassRatio = this.GetTotalRatio(ballHolder, Player.SkillID.KillerPass);
        int pinpointCrossRatio = this.GetTotalRatio(ballHolder, Player.SkillID.PinpointCross);
        int directShotRatio = this.GetTotalRatio(receiverInCenter, Player.SkillID.DirectShot);
        int superHeaderRatio = this.GetTotalRatio(receiverInCenter, Player.SkillID.SuperHeader);
        // UnityEngine.Random.Range with ints excludes the upper bound, so each draw lies from 0 up
        // to one below the parameter. The margin can be negative, and it enters both the cut-in
        // and the retreat rate.
        int duelMargin = UnityEngine.Random.Range(0, this.GetParameter(defenderInCenter, (int)FieldPlayer.parameterIDs.Defense)) - UnityEngine.Random.Range(0, this.GetParameter(receiverInCenter, (int)FieldPlayer.parameterIDs.Agility));
        int roll = UnityEngine.Random.Range(0, 100);
        // sideRole starts at 0, so any side other than Right reads role group 0, the same group as
        // Left.
        if (leftOrRight == FinishPattern.Side.Left)
        {
            sideRole = 0;
        }
        else if (leftOrRight == FinishPattern.Side.Right)
        {
            sideRole = 1;
        }
        int cutInRateMax = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("SELECT_CUTIN_DRIBBLE_RATE_MAX").intValue;
        int cutInRate = 0;
        // The Dribble-group ratios of every player in the chosen role group are summed, not only
        // the ball holder's.
        foreach (int index in this.team.roleIndex[sideRole])
        {
            UnityEngine.GameObject gameObject = this.team.fieldPlayers[index];
            FieldPlayer fieldPlayer = gameObject.GetComponent<FieldPlayer>();
            dribbleRatioSum += FinishPatternUtil.GetTotalRatioInGroup(fieldPlayer, SkillGroupCategory.Dribble);
        }
        // For example, a margin of 10, a dribble sum of 20 and a base rate of 15, minus pinpoint
        // 5, direct shot 0 and header 5, gives 35. A roll below 35 then means cut-in, about a 35%
        // chance.
        cutInRate = duelMargin + dribbleRatioSum + cutInBaseRate - pinpointCrossRatio - directShotRatio - superHeaderRatio;
        // Only an upper cap is applied. A rate at or below 0 can never beat a roll of 0 or more,
        // so it means no cut-in.
        if (cutInRate > cutInRateMax)
        {
            cutInRate = cutInRateMax;
        }
        if (roll < cutInRate)
        {
            return FinishPattern.CutInOrRetreat.CutInDribble;
        }
        // Early-cross patterns stop after a failed cut-in roll and never retreat.
        if (this.FinishPatternID == (int)Formation.FinishPattern.LtoC_EarlyCross || this.FinishPatternID == (int)Formation.FinishPattern.RtoC_EarlyCross)
        {
            return FinishPattern.CutInOrRetreat.No;
        }
        // A fresh roll is drawn, so the retreat chance is independent of the cut-in roll. Its rate
        // has no cap, and a rate of 100 or more always retreats.
        roll = UnityEngine.Random.Range(0, 100);
        if (roll < duelMargin + killerPassRatio + retreatBaseRate - pinpointCrossRatio - directShotRatio - superHeaderRatio)
        {
            return FinishPattern.CutInOrRetreat.Retreat;
        }
        return FinishPattern.CutInOrRetreat.No;
    }

    public void SetLastFactor(float[,] lastFactor)
    {
        // The array reference is stored without copying, so later changes the caller makes to the
        // array are visible through this field.
        this.lastFactor = lastFactor;
    }

    /// <summary>
    /// Resets every skill slot to NULL and replaces useSkillChecking with a new list. Any reference
    /// held elsewhere to the old list no longer sees updates.
    /// </summary>
    private void ClearSkill()
    {
        this.initiaterUsedSkill = Player.SkillID.NULL;
        this.initiaterOpponentSkill = Player.SkillID.NULL;
        this.lastPasserUsedSkill = Player.SkillID.NULL;
        this.lastPasserSecondSkill = Player.SkillID.NULL;
        this.lastPasserOponentSkill = Player.SkillID.NULL;
        this.shooterUsedSkill = Player.SkillID.NULL;
        this.shooterSecondSkill = Player.SkillID.NULL;
        this.shooterThirdSkill = Player.SkillID.NULL;
        this.shooterOpponentSkill = Player.SkillID.NULL;
        this.keeperSkill = Player.SkillID.NULL;
        this.sideBackSkillInCutInShotScene = Player.SkillID.NULL;
        this.sideBackSecondSprint = Player.SkillID.NULL;
        this.useSkillChecking = new System.Collections.Generic.List<string>();
        // One placeholder string is added for each UseSkillIndex value below All, so indexing the
        // list by those values stays in range.
        for (int i = 0; i < (int)UseSkillIndex.All; i++)
        {
            this.useSkillChecking.Add("-1,-1,-1,-1");
        }
    }

    /// <summary>
    /// Sums the Values of every entry that GetHigherSkillRatios returns, and gives 0 when the
    /// lookup fails. The lookup overwrites this.skillSet, so this must not be called between
    /// another lookup and the reads of its results.
    /// </summary>
    private int GetTotalRatio(Player player, Player.SkillID logicSkillId)
    {
        int total = 0;
        if (FinishPatternUtil.GetHigherSkillRatios(out this.skillSet, player, logicSkillId))
        {
            for (int i = 0; i < this.skillSet.Count; i++)
            {
                total += this.skillSet.Values(i);
            }
        }
        return total;
    }

    /// <summary>
    /// Works like GetTotalRatio but sums levels from GetHigherSkillLevels, with the same 0 on
    /// failure and the same overwrite of skillSet.
    /// </summary>
    private int GetTotalLevel(Player player, Player.SkillID logicSkillId)
    {
        int total = 0;
        if (FinishPatternUtil.GetHigherSkillLevels(out this.skillSet, player, logicSkillId))
        {
            for (int i = 0; i < this.skillSet.Count; i++)
            {
                total += this.skillSet.Values(i);
            }
        }
        return total;
    }

    /// <summary>
    /// Scales both sides by constants that default to 1, so a missing constant leaves the values
    /// unchanged. The int cast truncates toward zero, so 57 * 0.9 = 51.3 becomes 51.
    /// </summary>
    private static void ApplyLastPassCrossAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("LASTPASS_CROSS_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("LASTPASS_CROSS_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// The same scaling as the last-pass cross version, but keyed by the can-shoot cross constants.
    /// </summary>
    private static void ApplyCanShootCrossAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_CROSS_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_CROSS_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Builds attack and defense values from weighted player parameters. The weighted terms are
    /// added as floats and truncated only once, so 12.6 + 30.7 becomes 43 rather than 12 + 30. This
    /// step applies no advance rate, leaves shotType unchanged, and is the only TwoTopCounter step
    /// that returns false.
    /// </summary>
    private bool CalcTwoTopCounterFirstPassParams(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TWOTOP_COUNTER_ATTACK_1_CONTROL");
        offense += this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TWOTOP_COUNTER_ATTACK_1_ASSIST");
        float defense = this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_1_DEFENSE");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        return false;
    }

    /// <summary>
    /// After the single truncation, both sides are scaled by the TwoTopCounter last-pass constants,
    /// which default to 1. That is a second truncation.
    /// </summary>
    private bool CalcTwoTopCounterLastPassParams(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_ATTACK_2_SPEED");
        offense += this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TWOTOP_COUNTER_ATTACK_2_ASSIST");
        float defense = this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_2_DEFENSE");
        defense += this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_DEFENSE_2_SPEED");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("LASTPASS_TWOTOP_COUNTER_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("LASTPASS_TWOTOP_COUNTER_DEFENSE_ADVANCE_RATE", 1f));
        return true;
    }

    /// <summary>
    /// Sets shotType to Kick and then scales by the TwoTopCounter can-shoot constants.
    /// </summary>
    private bool CalcTwoTopCounterCanShootParams(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_ATTACK_3_SPEED");
        offense += this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TWOTOP_COUNTER_ATTACK_3_FINISH");
        float defense = this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TWOTOP_COUNTER_DEFENSE_3_DEFENSE");
        defense += this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Speed, "TWOTOP_COUNTER_DEFENSE_3_SPEED");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        shotType = FinishPattern.ShotType.Kick;
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_TWOTOP_COUNTER_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_TWOTOP_COUNTER_DEFENSE_ADVANCE_RATE", 1f));
        return true;
    }

    /// <summary>
    /// The keeper side is the sum of two weighted keeper values, Jump and Saving. No advance rate
    /// is applied, and shotType is left as passed in.
    /// </summary>
    private bool CalcTwoTopCounterShotParams(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TWOTOP_COUNTER_SHOT_FINISH");
        float defense = this.CalcPlayerParamGk(kepper, kepper.Jump, "TWOTOP_COUNTER_KEEPER_JUMP");
        defense += this.CalcPlayerParamGk(kepper, kepper.Saving, "TWOTOP_COUNTER_KEEPER_SAVING");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        return true;
    }

    /// <summary>
    /// The Tiki-Taka steps apply no advance rates. Each side is a weighted sum truncated once, and
    /// shotType is unchanged.
    /// </summary>
    private bool CalcTikiTakaLastPassParams(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_5_ASSIST");
        offense += this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_5_CONTROL");
        float defense = this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_5_DEFENSE");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        return true;
    }

    /// <summary>
    /// As with the TwoTopCounter can-shoot step, shotType is forced to Kick.
    /// </summary>
    private bool CalcTikiTakaCanShootParams(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_6_CONTROL");
        offense += this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TIKI_TAKA_ATTACK_6_FINISH");
        float defense = this.CalcPlayerParam(defender, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_6_DEFENSE");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        shotType = FinishPattern.ShotType.Kick;
        return true;
    }

    /// <summary>
    /// Unlike the TwoTopCounter shot, the keeper defends with Saving alone.
    /// </summary>
    private bool CalcTikiTakaShotParams(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref FinishPattern.ShotType shotType)
    {
        float offense = this.CalcPlayerParam(attacker, FieldPlayer.parameterIDs.Agility, "TIKI_TAKA_SHOT_FINISH");
        float defense = this.CalcPlayerParamGk(kepper, kepper.Saving, "TIKI_TAKA_KEEPER_SAVING");
        offenseParam = (int)offense;
        defenseParam = (int)defense;
        return true;
    }

    /// <summary>
    /// Scales both sides by the counter can-shoot constants, which default to 1, and truncates
    /// toward zero.
    /// </summary>
    private static void ApplyCanShootCounterAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_COUNTER_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_COUNTER_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Uses the post-play can-shoot constants. The rounding follows the cross version.
    /// </summary>
    private static void ApplyCanShootPostPlayAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_POSTPLAY_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_POSTPLAY_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Uses the early-cross last-pass constants, which default to 1. The int cast drops the
    /// fraction, so 40 * 1.25 = 50.0 stays 50 and 41 * 1.25 = 51.25 becomes 51.
    /// </summary>
    private static void ApplyLastPassEarlyCrossAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("LASTPASS_EARLY_CROSS_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("LASTPASS_EARLY_CROSS_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Uses the early-cross can-shoot constants, with the same default of 1 and the same
    /// truncation.
    /// </summary>
    private static void ApplyCanShootEarlyCrossAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_EARLY_CROSS_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_EARLY_CROSS_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Uses the side (LR) post-play constants. It is a separate step from
    /// ApplyCanShootPostPlayAdvanceRate, so the two can be tuned apart.
    /// </summary>
    private static void ApplyCanShootSidePostPlayAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_LR_POSTPLAY_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_LR_POSTPLAY_DEFENSE_ADVANCE_RATE", 1f));
    }

    /// <summary>
    /// Uses the side-back attack can-shoot constants. A factor of 0 would reduce either side to 0.
    /// </summary>
    private static void ApplyCanShootSideBackAttackAdvanceRate(ref int offenseParam, ref int defenseParam)
    {
        offenseParam = (int)(offenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_SIDEBACK_ATTACK_OFFENSE_ADVANCE_RATE", 1f));
        defenseParam = (int)(defenseParam * MatchConstantDataManager.GetFloat("CANSHOOT_SIDEBACK_ATTACK_DEFENSE_ADVANCE_RATE", 1f));
    }
}
