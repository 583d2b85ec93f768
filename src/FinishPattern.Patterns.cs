/*
 * Simulates the finishing stage of an attack. Each public pattern picks the attacking and
 * defending players for its scene, then runs stages such as initiating, last pass, foul check,
 * shot check and keeper duel, each leaving a bool in didSuccess. The first failing stage writes
 * LevelOfSuccess and returns. A foul hands over to a free kick or penalty, and a won keeper duel
 * (or, in the short-pass pattern, a successful cut-in shot) calls Goal. Left and right variants
 * share one private method taking a Side, which sets reverseFlag before selecting players. Stages
 * pass results forward through shared fields, chiefly lastPassBonus, degreesOfSuccess,
 * useSkillChecking and the used-skill fields.
 */
using UnityEngine;
using DataBase;

public partial class FinishPattern : MonoBehaviour
{
	/// <summary>
	/// Central through ball: a last pass, a shot check and a one-on-one keeper duel, in that order.
	/// Each stage's result lands in didSuccess, and the first false ends the pattern with the
	/// matching Result. So in this method LevelOfSuccess always names the stage that stopped the
	/// attack, or Goaled.
	/// </summary>
	public void CtoC_Through ()
	{
		SelectLastPasser (2, 8);
		SelectLastPasserOpponent (2, 9);
		SelectShooter (3, 6, false, false);
		SelectShooterOpponent (13, 9);

		didSuccess = LastPass (8, 9, Player.SkillID.NULL, Player.SkillID.NULL, true, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}

		// The shot check uses ShotType.ControlShot while the keeper duel below uses OneOnOne. Each
		// stage receives its own type argument.
		didSuccess = CanShoot (ShotType.ControlShot,
							   Player.SkillID.KillerPass,
		                       Player.SkillID.Fantasista,
		                       Player.SkillID.DefenseCovering, false, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		} else {
			didSuccess = vsKeeper (ShotType.OneOnOne,
									   Player.SkillID.ControlShot,
			                           Player.SkillID.OneOnOne, null);
			if (didSuccess) {
				Goal ();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning ("Goaled");
				return;
			} else {
				LevelOfSuccess = Result.ShotSaved;
				Debug.LogWarning ("Keeper Saved");				
				return;
			}
		}
	}

	/// <summary>
	/// Counter attack with no initiating stage, no pass stage and no last passer opponent: the
	/// shooter goes straight to the shot check and then the keeper duel.
	/// </summary>
	public void CtoC_Counter ()
	{				
		SelectLastPasser (13, 7);		
		SelectShooter (3, 4, false, false);
		SelectShooterOpponent (13, 4);

		FieldPlayer play = shooter.GetComponent<FieldPlayer> ();
		// Pre-fills slot 3 with the sum of stats 4 and 6 because this counter has no pass step
		// that would set it. The referer below scales both shot powers by the counter's advance
		// rates.
		degreesOfSuccess [3] = this.GetParameter (play, (int)FieldPlayer.parameterIDs.Speed) + this.GetParameter (play, (int)FieldPlayer.parameterIDs.Agility);
		
		didSuccess = CanShoot (ShotType.Kick,
		                       Player.SkillID.NULL,
		                       Player.SkillID.DirectShot,
		                       Player.SkillID.DefenseCovering,
		                       false, null, ApplyCanShootCounterAdvanceRate);
		// Unlike the other failure paths in this pattern, a failed shot here sets ShotFailed
		// without logging.
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			return;
		} else {
			didSuccess = vsKeeper (ShotType.OneOnOne,
			                       Player.SkillID.ControlShot,
			                       Player.SkillID.OneOnOne, null);
			if (didSuccess) {
				Goal ();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning ("Goaled");
				return;
			} else {
				LevelOfSuccess = Result.ShotSaved;
				Debug.LogWarning ("Keeper Saved");				
				return;
			}
		}
	}

	/// <summary>
	/// Central post play: PostPlayForHighBall takes the place of the pass stage, so its failure is
	/// reported as AssistFailed. The shot check then applies ApplyCanShootPostPlayAdvanceRate, and
	/// the keeper duel uses ShotType.Kick.
	/// </summary>
	public void CtoC_PostPlay ()
	{
		SelectLastPasser (6, 5);
		SelectLastPasserOpponent (13, 5);
		SelectShooter (3, 4, false, false);
		SelectShooterOpponent (13, 4);		

		didSuccess = PostPlayForHighBall ();
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}

		didSuccess = CanShoot (ShotType.Kick,
		                       Player.SkillID.SuperShoot,
		                       Player.SkillID.DirectShot,
		                       Player.SkillID.PowerHeader, false, null, ApplyCanShootPostPlayAdvanceRate);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		} else {
			didSuccess = vsKeeper (ShotType.Kick,
			                       Player.SkillID.ControlShot,
			                       Player.SkillID.SuperSaving, null);
			if (didSuccess) {
				Goal ();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning ("Goaled");
				return;
			} else {
				LevelOfSuccess = Result.ShotSaved;
				Debug.LogWarning ("Keeper Saved");				
				return;
			}
		}
	}

	public void CtoL_OneTwo ()
	{
        CtoSide_OneTwo(Side.Left);
	}
	public void CtoR_OneTwo ()
	{
		CtoSide_OneTwo(Side.Right);
	}


	/// <summary>
	/// One-two toward a side in which the initiator is also the shooter. Left sets reverseFlag true
	/// here, as in the corner kick and side post play. The cross, short-pass, cut-in dribble and
	/// cut-in shot patterns set it false for Left.
	/// </summary>
	private void CtoSide_OneTwo (Side side)
	{		
		if (side == Side.Left) {
			this.reverseFlag = true;	
		}else{
			this.reverseFlag = false;
		}

		if (side == Side.Left) {			
			SelectItitiator (2, 6);
			SelectInitiatorOpponent (12, 9, Player.SkillID.Chasing);
			SelectLastPasser (0, 7);
			SelectLastPasserOpponent (11, 9);
			// Reusing the initiator and its marker ties the shot stage to the same pair
			// InitiateAttack ran with. Changing SelectItitiator's arguments therefore also changes
			// who shoots and who defends the shot.
			shooter = initiator;
			shooterOpponent = initiatorOpponent;
		}else{			
			SelectItitiator(2, 6);
			SelectInitiatorOpponent(12, 9, Player.SkillID.Chasing);				
			SelectLastPasser(1, 7);
			SelectLastPasserOpponent(10, 9);		
			shooter = initiator;
			shooterOpponent = initiatorOpponent;						
		}

		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.Chasing, null);		
		if (!didSuccess) {
			LevelOfSuccess = Result.InitiateFailed;
			return;
		}

		// Because shooterOpponent is the initiator's marker, its skill slot is copied from the
		// initiator opponent's skill and multiplier. When that player cannot use a skill, all
		// three shooter-opponent skill fields are reset to NULL and placeholder values, so nothing
		// held there beforehand carries into the shot.
		if(shooterOpponent.GetComponent<FieldPlayer>().CanUseSkill()){
			useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = initiaterOpponentSkill + ",100(H)," + shooterOpponent.GetComponent<FieldPlayer>().GetSkillRatioMutiplier() + "," + shooterOpponent.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
			shooterOpponentSkill = initiaterOpponentSkill;
			usedBaseSkills.shooterOpponentSkill_base = usedBaseSkills.initiaterOpponentSkill_base;
		}else{
			useSkillChecking[(int)UseSkillIndex.ShooterOpponentSkill] = "-1(H),-1(H),-1(H),-1(H)";
			shooterOpponentSkill = Player.SkillID.NULL;
			usedBaseSkills.shooterOpponentSkill_base = Player.SkillID.NULL;
		}

		didSuccess = LastPass (7, 9, Player.SkillID.Overlap, Player.SkillID.NULL, false, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			return;
		}

		// A foul on the last passer turns the one-two into a short-range free kick.
		// FinishPatternID is updated before ShortRange_FreeKick runs, and this method returns
		// without a shot.
		didSuccess = isFauled (lastPasser, lastPasserOpponent, 8, 9);
		if (didSuccess) {
			FinishPatternID = (int)Formation.FinishPattern.ShortRange_FreeKick;
			ShortRange_FreeKick ();
			return;
		}

		didSuccess = CanShoot (ShotType.ControlShot,
							   Player.SkillID.KillerPass,
		                       Player.SkillID.Fantasista,
		                       Player.SkillID.DefenseCovering, false, null, null);		
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		didSuccess = vsKeeper (ShotType.Kick,
							   Player.SkillID.DirectShot,
			                   Player.SkillID.PunchingSave, null);
		if (didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Goaled");
			return;
		} else {
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning ("Keeper Saved");				
			return;
		}
	}

	public void LtoC_EarlyCross ()
	{
        SideToC_EarlyCross(Side.Left);
	}
	public void RtoC_EarlyCross ()
	{
        SideToC_EarlyCross(Side.Right);
	}

	/// <summary>
	/// Early cross from a side: SelectCutIn may switch the play into the cut-in dribble pattern
	/// before any pass. Otherwise LastPass with EarlyCrossPassParameter leads to a header check
	/// with EarlyCrossShotParameter, then the keeper duel.
	/// </summary>
	private void SideToC_EarlyCross (Side side)
	{		
		if (side == Side.Left) {
			this.reverseFlag = false;		
		} else {
			this.reverseFlag = true;		
		}
		if (side == Side.Left) {			
			SelectLastPasser (0, 7);
			SelectLastPasserOpponent (1, 9);						
			SelectShooter (7, 6, false, true);
			SelectShooterOpponent (12, 4);

		} else {
			SelectLastPasser (1, 7);
			SelectLastPasserOpponent (0, 9);
			SelectShooter (7, 6, false, true);
			SelectShooterOpponent (12, 4);

		}
        CutInOrRetreat cutInOrRetreat = this.SelectCutIn (lastPasser.GetComponent<FieldPlayer> (), shooter.GetComponent<FieldPlayer> (), shooterOpponent.GetComponent<FieldPlayer> (), side);

        // The cut-in branch hands over completely: the dribble pattern sets reverseFlag and
        // selects its players again. The return keeps the cross stages from also running.
        if (cutInOrRetreat == CutInOrRetreat.CutInDribble)
        {
            if (side == Side.Left)
            {
                LtoC_CutInDribble();
            }
            else
            {
                RtoC_CutInDribble();
            }
            return;
        }


		didSuccess = LastPass (2, 9, Player.SkillID.NULL, Player.SkillID.NULL, false, null, EarlyCrossPassParameter);
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}

		didSuccess = CanShoot (ShotType.Head,
		                       Player.SkillID.SuperHeader,
		                       Player.SkillID.SuperClear,
		                       Player.SkillID.PowerHeader, false, null, EarlyCrossShotParameter);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");
			return;
		} else {
			// The keeper duel takes whatever whichTypeOfShot holds at this point rather than a
			// fixed ShotType, and the shooting side passes no skill.
			didSuccess = vsKeeper (whichTypeOfShot,
			                       Player.SkillID.NULL,
			                       Player.SkillID.SuperSaving, null);
			if (didSuccess) {
				Goal ();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning ("Goaled");
				return;
			} else {
				LevelOfSuccess = Result.ShotSaved;
				Debug.LogWarning ("Keeper Saved");				
				return;
			}			
		}
	}

	private int PostPlayShort ()
	{
		return 0;
	}
	
	public void LtoL_ShortPass ()
	{
        SideToSide_ShortPass(Side.Left);
	}
	public void RtoR_ShortPass ()
	{
        SideToSide_ShortPass(Side.Right);
	}

	/// <summary>
	/// Short pass along one side, with the same arguments for initiator and last passer. After the
	/// pass, the last passer may finish alone through LastPasserCutInShot, which counts as a goal
	/// with no keeper duel. If that roll misses, a foul check leads to a penalty kick; otherwise
	/// the normal shot and keeper stages follow.
	/// </summary>
	private void SideToSide_ShortPass (Side side)
	{		
		if(side == Side.Left){
			this.reverseFlag = false;
		}else{
			this.reverseFlag = true;
		}
		if (side == Side.Left) {			
			SelectItitiator (0, 8);
			SelectInitiatorOpponent (12, 9, Player.SkillID.NULL);
			SelectLastPasser (0, 8);
			SelectLastPasserOpponent (11, 5);
			SelectShooter (3, 6, true, false);
			SelectShooterOpponent (13, 9);
		} else {			
			SelectItitiator(1, 8);
			SelectInitiatorOpponent(12, 9, Player.SkillID.NULL);				
			SelectLastPasser(1, 8);
			SelectLastPasserOpponent(10, 5);		
			SelectShooter (3, 6, true, false);
			SelectShooterOpponent (13, 9);			
		}

		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.NULL, null);		
		if (!didSuccess) {
			LevelOfSuccess = Result.InitiateFailed;
			return;
		}

		didSuccess = LastPass (8, 9, Player.SkillID.CutInDribble, Player.SkillID.NULL, true, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			return;
		}

		didSuccess = LastPasserCutInShot ();
		if (didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Cut In Shot !!");
			return;
		}

		// Here LevelOfSuccess is set to Fauled before PenaltyKick runs, whereas the one-two foul
		// path sets FinishPatternID instead.
		didSuccess = isFauled (lastPasser, lastPasserOpponent, 8, 9);
		if (didSuccess) {
			LevelOfSuccess = Result.Fauled;
			this.PenaltyKick ();
			return;
		}

		didSuccess = CanShoot (ShotType.ControlShot,
		                       Player.SkillID.KillerPass,
		                       Player.SkillID.Fantasista,
		                       Player.SkillID.SuperClear, false, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;			
			return;
		}
		didSuccess = vsKeeper (ShotType.ControlShot,
		                       Player.SkillID.DirectShot,
		                       Player.SkillID.SuperSaving, null);
		if (didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Goaled");
			return;
		} else {			
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning ("Keeper Saved");				
			return;
		}
	}

	/// <summary>
	/// Rolls the last passer's CutInShot skill. The chance is the best ratio FinishPatternUtil
	/// finds, or 0 when none is found. Random.Range(0, 100) yields 0 to 99, so a chance of 30
	/// succeeds on rolls 0 to 29, 100 always succeeds, and 0 never does. On a miss only skillSet
	/// and the optional useSkillChecking entry change. On a hit it weighs the passer's control and
	/// assist against the last passer opponent's defense and records the margin.
	/// </summary>
	private bool LastPasserCutInShot ()
	{
		FieldPlayer player = lastPasser.GetComponent<FieldPlayer> ();
		int probability = 0;
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, player, Player.SkillID.CutInShot)) {
			probability = skillSet.Value;
		}

		int roll = Random.Range (0, 100);
		// The check string is written whenever the passer owns CutInShot with a positive use
		// ratio, even when the roll misses, so failed attempts are recorded too.
		if (Player.GetSkillUseRatioByLogicID (Player.SkillID.CutInShot, player.ownedSkill) > 0) {
			useSkillChecking [(int)UseSkillIndex.LastPasserUsedSkill] = Player.SkillID.CutInShot + "," + roll + "," + probability + "," + player.GetSkillRatioMutiplier ();
		}
		if (roll < probability) {
			float factor = MatchConstantDataManager.Get("LAST_PASS_BASE_DEFENSE_RATE").floatValue;
			float factorCutInShot = MatchConstantDataManager.Get("TRIPLE_ATTACK_LAST_PASS_FACTOR").floatValue;

			FieldPlayer opponent = lastPasserOpponent.GetComponent<FieldPlayer> ();

			// Example with factor 0.2: Defense 50 gives 50 + (int)(50 * 0.2) = 60. With
			// factorCutInShot 1.5, Control 40, Assist 30 and lastPassBonus 5, the passer side is
			// (int)(40 * 1.5) + 30 + 5 = 95. Each scaled term is truncated by its int cast.
			int baseOpponent = this.GetParameter (opponent, (int)FieldPlayer.parameterIDs.Defense) + (int)(this.GetParameter (opponent, (int)FieldPlayer.parameterIDs.Defense) * factor);
			int basePasser = (int)(this.GetParameter (player, (int)FieldPlayer.parameterIDs.Control) * factorCutInShot) + this.GetParameter (player, (int)FieldPlayer.parameterIDs.Assist) + lastPassBonus;
			// Slot 2 keeps the passer value before the random spread; slot 3 later gets the margin
			// after it.
			degreesOfSuccess [2] = basePasser;

			// Each side is drawn as a float between its base and base times randomAdjuster, then
			// cast back to int, so a larger base also gets a wider spread.
			basePasser = (int)Random.Range((float)basePasser, basePasser * randomAdjuster);
			baseOpponent = (int)Random.Range((float)baseOpponent, baseOpponent * randomAdjuster);
			
			this.GainEXP (player);

			// The previous lastPassBonus was already folded into basePasser, so overwriting it
			// with the margin loses nothing. The margin is negative when the opponent's draw is
			// higher, and slot 5 adds the used skill's intensity on top of it.
			lastPassBonus = basePasser - baseOpponent;
			degreesOfSuccess [3] = lastPassBonus;
			degreesOfSuccess [5] = lastPassBonus + player.GetSkillIntensityByLogicID (skillSet.Id, skillSet.IntensityRatio);

			lastPasserUsedSkill = skillSet.Id;
			usedBaseSkills.lastPasserUsedSkill_base = Player.SkillID.CutInShot;
			return true;
		} else {
			return false;
		}
	}
    public void L_CornerKick ()
    {
        Side_CornerKick(Side.Left);
    }
    public void R_CornerKick ()
    {
        Side_CornerKick(Side.Right);
    }
    /// <summary>
    /// Corner kick: both sides run the same selection calls with identical arguments, so
    /// reverseFlag is the only side-dependent state. There is no pass stage; the kicker's stats
    /// produce lastPassBonus directly, followed by a header check and the keeper duel.
    /// </summary>
    private void Side_CornerKick(Side side)
    {
        this.ClearSkill();
        if (side == Side.Left)
        {
            this.reverseFlag = true;
        }
        else
        {
            this.reverseFlag = false;
        }
        if (side == Side.Left)
        {
            SelectShooter(20, 3, false, false);
            SelectCornerKicker(20);
            SelectItitiator(20, 2);
            SelectInitiatorOpponent(20, 9, Player.SkillID.NULL);
            SelectLastPasserOpponent(20, 9);//Select Defender
            SelectShooterOpponent(13, 3);
        }
        else
        {
            SelectShooter(20, 3, false, false);
            SelectCornerKicker(20);
            SelectItitiator(20, 2);
            SelectInitiatorOpponent(20, 9, Player.SkillID.NULL);
            SelectLastPasserOpponent(20, 9);//Select Defender
            SelectShooterOpponent(13, 3);
        }

        // This reads lastPasser, which SelectCornerKicker sets, since no
        // SelectLastPasser call appears here.
        FieldPlayer passer = lastPasser.GetComponent<FieldPlayer>();
        // Example with CK_CONTROL_FACTOR 0.5, CK_KICK_FACTOR 0.25 and CK_ASSIST_FACTOR 0.4:
        // Control 60, ShotPower 40 and Assist 50 give 30 + 10 + 20 = 60. Each term is truncated
        // separately.
        this.lastPassBonus = (int)(this.GetParameter(passer, (int)FieldPlayer.parameterIDs.Control) * MatchConstantDataManager.Get("CK_CONTROL_FACTOR").floatValue) + (int)(this.GetParameter(passer, (int)FieldPlayer.parameterIDs.ShotPower) * MatchConstantDataManager.Get("CK_KICK_FACTOR").floatValue) + (int)(this.GetParameter(passer, (int)FieldPlayer.parameterIDs.Assist) * MatchConstantDataManager.Get("CK_ASSIST_FACTOR").floatValue);
        // Unity's integer Random.Range excludes the upper bound, so a bonus of 60 becomes a value
        // from 0 to 59. That value replaces the formula result and is copied into slot 3.
        lastPassBonus = Random.Range(0, lastPassBonus);
        degreesOfSuccess[3] = lastPassBonus;
        this.didSuccess = this.CanShoot(ShotType.Head, Player.SkillID.PinpointCross, Player.SkillID.NULL, Player.SkillID.SuperClear, false, null, null);
        if (!this.didSuccess)
        {
            this.LevelOfSuccess = Result.ShotFailed;
            Debug.Log("Shot Failed");
            return;
        }
        else
        {
            this.didSuccess = this.vsKeeper(this.whichTypeOfShot, Player.SkillID.SuperHeader, Player.SkillID.SuperSaving, null);
            if (this.didSuccess)
            {
                this.Goal();
                this.LevelOfSuccess = Result.Goaled;
                Debug.LogWarning("Goaled");
                return;
            }
            else
            {
                this.LevelOfSuccess = Result.ShotSaved;
                Debug.LogWarning("Keeper Saved");
                return;
            }
        }
    }

	public void CtoL_PostPlay ()
	{
		CtoSide_PostPlay(Side.Left);
	}
	public void CtoR_PostPlay ()
	{
        CtoSide_PostPlay(Side.Right);
	}

	/// <summary>
	/// Post play toward a side: PostPlayPower pits lastPasser against lastPasserOpponent and
	/// anotherPostPlayerOpponent. Its result is added to lastPassBonus before the one-on-one shot
	/// check with PostPlayShotParameter and a keeper duel with PunchingSave.
	/// </summary>
	private void CtoSide_PostPlay (Side side)
	{		
		
		if (side == Side.Left) {			
			this.reverseFlag = true;			
		} else {
			this.reverseFlag = false;
		}

		if (side == Side.Left) {
			SelectInitiatorOpponent (2, 9, Player.SkillID.Chasing);
			SelectPostPlayer ();
			SelectPostPlayerOpponents (Side.Left);
			SelectShooter (0, 6, false, false);
			SelectShooterOpponent (11, 9);
			SelectItitiator(20, 8);
		} else {
			SelectInitiatorOpponent (2, 9, Player.SkillID.Chasing);
			SelectPostPlayer ();
			SelectPostPlayerOpponents (Side.Right);
			SelectShooter (1, 6, false, false);
			SelectShooterOpponent (10, 9);
			SelectItitiator(20, 8);
		}

		this.didSuccess = InitiateAttack (7, Player.SkillID.Regista, Player.SkillID.Chasing, null);
		
		// PostPlayPower's value is added to lastPassBonus rather than replacing it, and slot 3 is
		// set to the sum right before CanShoot.
		lastPassBonus += PostPlayPower (); 		
		degreesOfSuccess [3] = lastPassBonus;
		didSuccess = CanShoot (ShotType.OneOnOne,
		                       Player.SkillID.NULL,
		                       Player.SkillID.DirectShot,
		                       Player.SkillID.DefenseCovering, false, null, PostPlayShotParameter);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;
			return;
		}
		didSuccess = vsKeeper (ShotType.OneOnOne,
		                       Player.SkillID.DirectShot,
		                       Player.SkillID.PunchingSave, null);
		if (didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Goaled");
			return;
		} else {
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning ("Keeper Saved");				
			return;
		}
	}

	/// <summary>
	/// Scores a post-play contest for lastPasser. It starts from toughness against
	/// anotherPostPlayerOpponent, then adds assist against lastPasserOpponent's toughness and
	/// defense. A successful Chasing roll by the marker is subtracted and a successful PostPlay
	/// roll by the passer is added. Finally the total is spread upward by less than the passer's
	/// toughness. Skill use, experience and tiredness are recorded along the way.
	/// </summary>
	private int PostPlayPower ()
	{	
		int result = 0;
		int probability = 0;
		int skillIntensity = 0;
		int diceRolled = 0;
		bool isPostPlayerYaocho = false;
		bool isMarkerYaocho = false;
		// Which side is favoured depends on whether the attacking team is the player's team: the
		// marker's Chasing roll reads isMarkerYaocho, the PostPlay roll
		// isPostPlayerYaocho.
		if (team == playerTeam) {
			isPostPlayerYaocho = isYaocho();
		} else {
			isMarkerYaocho = isYaocho();
		}
		FieldPlayer player = lastPasser.GetComponent<FieldPlayer> ();
		FieldPlayer anotherPlayer = anotherPostPlayerOpponent.GetComponent<FieldPlayer>();
		FieldPlayer opponent = lastPasserOpponent.GetComponent<FieldPlayer> ();
		// Slot 2 receives only this first toughness contest plus lastPassBonus, before the
		// lastPasserOpponent terms are added on the next line.
		result = (int)(this.GetParameter (player, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("POST_PLAY_LR_FORWARD_TOUGHNESS_FACTOR").floatValue) - (int)(this.GetParameter (anotherPlayer, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_1").floatValue);
		degreesOfSuccess [2] = result + lastPassBonus;
		result += (int)(this.GetParameter (player, (int)FieldPlayer.parameterIDs.Assist) * MatchConstantDataManager.Get("POST_PLAY_LR_FORWARD_ASSIST_FACTOR").floatValue) - (int)(this.GetParameter (opponent, (int)FieldPlayer.parameterIDs.Toughness) * MatchConstantDataManager.Get("POST_PLAY_LR_DEFENDER_TOUGHNESS_FACTOR_2").floatValue) - (int)(this.GetParameter(opponent, (int)FieldPlayer.parameterIDs.Defense) * MatchConstantDataManager.Get("POST_PLAY_LR_DEFENDER_DEFENSE_FACTOR").floatValue);

		Player.SkillID UsedSkillID = Player.SkillID.Chasing;
		probability = 0;
		// When no matching skill is found, the chance stays 0 and UsedSkillID keeps the plain
		// Chasing ID. The roll below can then never succeed and nothing is logged.
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, opponent, Player.SkillID.Chasing)) {
			probability = skillSet.Value;
			UsedSkillID = skillSet.Id;
		}


		diceRolled = Random.Range (0, 100);
		// Setting the roll to probability - 1 makes roll < probability hold. So with
		// isMarkerYaocho and any nonzero chance, the skill always fires; for example, a chance of
		// 25 forces a roll of 24.
		if (probability > 0 && isMarkerYaocho) {
			diceRolled = probability - 1;
		}
		if (probability > 0) {
			useSkillChecking [(int)UseSkillIndex.LastPasserOpponentSkill] = UsedSkillID + "," + diceRolled + "," + probability + "," + opponent.GetSkillRatioMutiplier ();
		}
		// A successful chase costs the passer twice: ChasedAndTired receives the intensity along
		// with the passer, and the same intensity is subtracted from result.
		if (diceRolled < probability) {
			skillIntensity = opponent.GetSkillIntensityByLogicID (Player.SkillID.Chasing, UsedSkillID);
			lastPasserOponentSkill = UsedSkillID;
			usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
			this.GainEXP (opponent);
			this.ChasedAndTired (skillIntensity, player);
			result -= skillIntensity;
		}


		probability = 0;
		skillIntensity = 0;

		Player.SkillID PostPlaySkillID = Player.SkillID.PostPlay;
		bool useSkill = false;
        if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, player, Player.SkillID.PostPlay)) {
            probability = skillSet.Value;
            PostPlaySkillID = skillSet.Id;
		}

		// The PostPlay roll mirrors the chase roll, with isPostPlayerYaocho forcing success when
		// the chance is nonzero. The logged roll is the forced value whenever forcing applied.
		diceRolled = Random.Range (0, 100);

		if (probability > 0 && isPostPlayerYaocho) {
			diceRolled = probability - 1;
		}
		if (diceRolled < probability) {
			useSkill = true;
		}
		// The log entry depends on the passer owning the skill with a positive use ratio, not on
		// whether the roll succeeded.
		if (Player.GetSkillUseRatioByLogicID (PostPlaySkillID, player.ownedSkill) > 0) {
			useSkillChecking [(int)UseSkillIndex.LastPasserUsedSkill] = PostPlaySkillID + "," + diceRolled + "," + probability + "," + player.GetSkillRatioMutiplier ();
		}
		if (useSkill) {
			skillIntensity = player.GetSkillIntensityByLogicID (Player.SkillID.PostPlay, PostPlaySkillID);
			lastPasserUsedSkill = PostPlaySkillID;
			usedBaseSkills.lastPasserUsedSkill_base = Player.SkillID.PostPlay;
			this.GainEXP (player);
			result += skillIntensity;					
		}
		// Unity's integer Random.Range excludes the top, so result 40 with Toughness 20 yields 40
		// to 59. When the two bounds are equal, Random.Range returns result itself.
		result = Random.Range (result, result + this.GetParameter (player, (int)FieldPlayer.parameterIDs.Toughness));
		return result;
	}

	public void LtoC_Cross_backpass ()
	{
		SideToC_Cross_backpass (Side.Left);
	}
	public void RtoC_Cross_backpass ()
	{
		SideToC_Cross_backpass (Side.Right);
	}

	/// <summary>
	/// Cross and back pass from a side: the shooter is picked with the same arguments on both
	/// sides, and only FinishPatternID and reverseFlag differ. A failed initiation hands off to the
	/// opposite side's cross pattern ID. A foul on the last passer leads to L_FreeKick from either
	/// side.
	/// </summary>
	private void SideToC_Cross_backpass (Side side)
	{
		if (side == Side.Left) {			
			this.reverseFlag = false;
		} else {			
			this.reverseFlag = true;
		}
		if (side == Side.Left) {			
			FinishPatternID = (int)Formation.FinishPattern.LtoC_Cross_backpass;
			SelectShooter (2, 2, true, false);
		} else {			
			FinishPatternID = (int)Formation.FinishPattern.RtoC_Cross_backpass;
			SelectShooter (2, 2, true, false);
		}
		
		didSuccess = InitiateAttack (8, Player.SkillID.Regista, Player.SkillID.Intercept, null);
		if (!didSuccess) {
			if (side == Side.Left) {
				Intercepted ((int)Formation.FinishPattern.RtoC_Cross);
			} else {
				Intercepted ((int)Formation.FinishPattern.LtoC_Cross);
			}
			return;
		}
		
		didSuccess = LastPass (4, 4, Player.SkillID.Overlap, Player.SkillID.Sprint, true, null, null);				
		if (!didSuccess) {
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log ("Failed To Assist");
			return;
		}
		
		didSuccess = isFauled (lastPasser, lastPasserOpponent, 4, 4);		
		if (didSuccess) {
			FinishPatternID = (int)Formation.FinishPattern.L_FreeKick;
			L_FreeKick ();
			return;
		}
		
		
		didSuccess = CanShoot (ShotType.Kick,
		                       Player.SkillID.KillerPass,
		                       Player.SkillID.Fantasista,
		                       Player.SkillID.SuperClear, false, null, null);		
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;			
			Debug.Log ("Shot Failed");
			return;
		}
		didSuccess = vsKeeper (ShotType.Kick,
		                       Player.SkillID.ControlShot,
		                       Player.SkillID.SuperSaving, null);
		if (didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Goaled");
			return;
		} else {
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning ("Keeper Saved");				
			return;
		}
	}	
	
	public void LtoC_CutInDribble ()
	{
		SidetoC_CutInDribble (Side.Left);
	}
	public void RtoC_CutInDribble ()
	{
		SidetoC_CutInDribble (Side.Right);
	}

	
	/// <summary>
	/// Cut-in dribble: one player carries the ball and shoots. DribblePower supplies lastPassBonus,
	/// and an optional Chasing roll by lastPasserOpponent lowers it before the shot check and
	/// keeper duel. Unlike the other patterns, every outcome falls through to the end of the method
	/// instead of returning early.
	/// </summary>
	private void SidetoC_CutInDribble (Side side)
	{
		if (side == Side.Left) {
			this.reverseFlag = false;
		} else {
			this.reverseFlag = true;
		}
		if (side == Side.Left) {
			FinishPatternID = (int)Formation.FinishPattern.LtoC_CutInDribble;
			SelectCutInDribbler (Side.Left);			
			// lastPasser takes whatever shooter holds after SelectCutInDribbler, so the dribbler
			// fills both roles.
			lastPasser = this.shooter;
			SelectInitiatorOpponent (9, 9, Player.SkillID.Intercept);
			SelectShooterOpponent (13, 9);

		} else {
			FinishPatternID = (int)Formation.FinishPattern.RtoC_CutInDribble;
			SelectCutInDribbler (Side.Right);			
			lastPasser = this.shooter;
			SelectInitiatorOpponent (9, 9, Player.SkillID.Intercept);
			SelectShooterOpponent (13, 9);
		}

		// The dribble skill is chosen before the dribble power and later passed as CanShoot's
		// second skill argument. The shot check therefore uses the dribbler's own skill instead of
		// a fixed one.
		Player.SkillID cutInDribbleSkillID = CutInDribbleSkill (shooter.GetComponent<FieldPlayer> ());
		lastPassBonus = DribblePower ();
		FieldPlayer chaser = lastPasserOpponent.GetComponent<FieldPlayer> ();
		Player.SkillID chaserSkillID = Player.SkillID.Chasing;
		int probability = 0;		
		if (FinishPatternUtil.GetHigherSkillRatios (out skillSet, chaser, Player.SkillID.Chasing)) {
			probability = skillSet.Value;
			chaserSkillID = skillSet.Id;
		}
		// The chase is rolled only when a chance exists. On success the dribbler is tired by the
		// intensity and lastPassBonus drops by the same amount; for example, power 70 with
		// intensity 15 leaves 55 in slot 3.
		if (probability > 0) {
			int roll = Random.Range (0, 100);
			if (probability > 0) {
				useSkillChecking [(int)UseSkillIndex.LastPasserOpponentSkill] = chaserSkillID + "," + roll + "," + probability + "," + chaser.GetSkillRatioMutiplier ();
			}
			if (roll < probability) {
				int intensity = chaser.GetSkillIntensityByLogicID (Player.SkillID.Chasing, chaserSkillID);
				lastPasserOponentSkill = chaserSkillID;
				usedBaseSkills.lastPasserOponentSkill_base = Player.SkillID.Chasing;
				this.GainEXP (chaser);
				this.ChasedAndTired (intensity, shooter.GetComponent<FieldPlayer> ());
				lastPassBonus -= intensity;
			}
		}
		degreesOfSuccess [3] = lastPassBonus;
		didSuccess = CanShoot (ShotType.ControlShot,
		                       Player.SkillID.NULL,
		                       cutInDribbleSkillID,
		                       Player.SkillID.NULL, false, null, null);
		if (!didSuccess) {
			LevelOfSuccess = Result.ShotFailed;			
			Debug.Log ("Shot Failed");
		}else{
			didSuccess = vsKeeper (ShotType.ControlShot,
			                       Player.SkillID.NULL,
			                       Player.SkillID.SuperSaving, null);
			if (didSuccess) {
				Goal ();
				LevelOfSuccess = Result.Goaled;
				Debug.LogWarning ("Goaled");
			} else {
				LevelOfSuccess = Result.ShotSaved;
				Debug.LogWarning ("Keeper Saved");				
			}
		}

	}

	public void LtoC_CutInShot ()
	{
		SideToC_CutInShot (Side.Left);
	}
	public void RtoC_CutInShot ()
	{
		SideToC_CutInShot (Side.Right);
	}

	/// <summary>
	/// Cut-in shot from a side. The initiator's first argument comes from a game constant when its
	/// key is present, otherwise 4 on the left and 5 on the right. Defenders are picked for the
	/// opposite side, and CutInShot alone decides the shot before a keeper duel with PunchingSave.
	/// </summary>
	private void SideToC_CutInShot (Side side)
	{
		if (side == Side.Left) {
			this.reverseFlag = false;
			if (GameConstantDataManager.ContainsId ("LTOC_CUTINSHOT_SELECTINITIATOR_ROLE")) {
				SelectItitiator (GameConstantDataManager.Get ("LTOC_CUTINSHOT_SELECTINITIATOR_ROLE").intValue, 8);
			} else {
				SelectItitiator (4, 8);
			}
			SelectShooter (0, 6, false, false);
			SelectDefendersInCutInShotScene (Side.Right);
			
		} else {
			this.reverseFlag = true;
			if (GameConstantDataManager.ContainsId ("RTOC_CUTINSHOT_SELECTINITIATOR_ROLE")) {
				SelectItitiator (GameConstantDataManager.Get ("RTOC_CUTINSHOT_SELECTINITIATOR_ROLE").intValue, 8);
			} else {
				SelectItitiator (5, 8);
			}
			SelectShooter (1, 6, false, false);
			SelectDefendersInCutInShotScene (Side.Left);
			
		}

		// lastPassBonus is zeroed so CutInShot starts with no bonus carried over from an earlier
		// stage or pattern. On failure, the value it holds after CutInShot is copied into slot 4.
		lastPassBonus = 0;
		this.didSuccess = this.CutInShot ();
		if (!this.didSuccess) {
			degreesOfSuccess [4] = lastPassBonus;
			LevelOfSuccess = Result.ShotFailed;
			Debug.Log ("Shot Failed");			
			return;
		} 
		this.didSuccess = this.vsKeeper (ShotType.Kick,
												 Player.SkillID.NULL, 
			                                     Player.SkillID.PunchingSave, null);
		if (this.didSuccess) {
			Goal ();
			LevelOfSuccess = Result.Goaled;
			Debug.LogWarning ("Goaled");
		} else {			
			LevelOfSuccess = Result.ShotSaved;
			Debug.LogWarning ("Keeper Saved");							
		}
	}
}
