/*
 * Simulates one scoring sequence of a football match as a chain of chance-based duels between
 * chosen attackers and defenders. Each pattern entry point first runs selectors that fill the role
 * fields (initiator, last passer, shooter and their opponents), then runs stages in order:
 * initiate, last pass, chance to shoot, and shot against the keeper. The first stage that fails
 * sets LevelOfSuccess (or result_PK) and ends the run. Stages share state through public fields:
 * didSuccess, lastPassBonus, degreesOfSuccess and the skill-ID records. Some branches hand control
 * to another pattern: a foul runs L_FreeKick, and a failed initiation or dribble calls Intercepted
 * with another pattern ID.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

/*==============================================================
 * 【クラス名 】	:	FinishPattern
 * 【概　　要】	:	得点経路別シュートシーケンスの実装クラス
 *==============================================================
 */
public partial class FinishPattern : MonoBehaviour
{
	// 各プレイ種別に於ける成功度のリスト
	public int[] degreesOfSuccess = new int[7]; 
	/// <summary>
	/// Read once in Awake from PLAY_RANDOM_FACTOR. The tiki-taka duels use it as the upper
	/// multiplier of a random range: a base of 50 with a factor of 1.5 draws from 50 up to 75.
	/// </summary>
	float randomAdjuster;
	/// <summary>
	/// Read once in Awake from PLAYER_SELECT_RANDOM_FACTOR.
	/// </summary>
	float playerSelectRandomFactor;
	/// <summary>
	/// Read once in Awake from BASE_SAVING_FACTOR.
	/// </summary>
	private float savingRate;
	public int ChanceIndex;
	/// <summary>
	/// Overwritten with the L_FreeKick ID when a cross ends in a foul, so the recorded pattern
	/// matches the sequence that actually ran.
	/// </summary>
	public int FinishPatternID;
	public int whenItHappend;
	
	//シーケンスを実行するチームとその相手チーム
	public Team team;
	/// <summary>
	/// SelectOpponentsInTikiTaka treats whichever of these two is not the same object as team as
	/// the defending side.
	/// </summary>
	public	Team	playerTeam;
	public	Team	opposingTeam;

	/// <summary>
	/// Picks which constant ShortRange_FreeKick reads for its kicker-choice ratio.
	/// </summary>
	private bool	isKeeperFk;
	
	//プレイに関わる選手達のゲームオブジェクト
	public GameObject initiator;	
	/// <summary>
	/// The InFoulScene fields are only filled by SetPlayerObjectsForFoulScene, as copies of the
	/// matching fields without the suffix.
	/// </summary>
	public GameObject initiatorInFoulScene;
	
	public GameObject initiatorOpponent;
	public GameObject initiatorOpponentInFoulScene;

	public GameObject lastPasser;	
	public GameObject lastPasserInFoulScene;

	public GameObject lastPasserOpponent;
	public GameObject lastPasserOpponentInFoulScene;
	
	public GameObject anotherPostPlayerOpponent;

	/// <summary>
	/// Read directly by CtoC_Middle, DribblePower and the tiki-taka fourth pass, so a selector must
	/// have set it before those run.
	/// </summary>
	public GameObject shooter;
	public GameObject shooter_PK;

	public GameObject shooterInFoulScene;
	/// <summary>
	/// PenaltyKick stores the previous shooter here before SelectPenaltyKicker runs.
	/// </summary>
	public GameObject previousShooter;
	public GameObject secondFreeKicker;
	/// <summary>
	/// Set true only when ShortRange_FreeKick hands the shot to the second kicker.
	/// </summary>
	public bool	secondKickersShot;
	public GameObject shooterOpponent;
	public GameObject sideBackInCutInShotScene;
	public GameObject shooterOpponentInFoulScene;
	public	GameObject	TheGoalKeeper;
	
	// Mystery defender is here.
	public	GameObject	defenderAinCutScene;
	public	GameObject	defenderBinCutScene;
	public	GameObject	defenderCinCutScene;

	//シーケンスが途中でストップすることもあるのでそれまでの選手のパラメタを入れておく場所
	//stopが適応されるシーケンスで使う
	public FieldPlayer playerParam;
	
	/// <summary>
	/// Reused by every stage in turn; each stage's outcome overwrites the previous one.
	/// </summary>
	public bool didSuccess;

	/// <summary>
	/// Running attacking bonus for a sequence. CtoC_Middle and the dribble pattern set it once.
	/// Tiki-taka resets it on the first pass and adds to it on each later pass, and a lost duel can
	/// make it negative.
	/// </summary>
	public int lastPassBonus;
	/// <summary>
	/// ShortRange_FreeKick sets it before its keeper duel. SideToC_Cross reads it after CanShoot to
	/// choose the second striker and the keeper-duel shot type.
	/// </summary>
	public ShotType whichTypeOfShot;	
	public Result LevelOfSuccess;
	/// <summary>
	/// Penalty outcome, kept apart from LevelOfSuccess, which the open-play and free-kick patterns
	/// use.
	/// </summary>
	public Result result_PK;

	/*----------------------------------------------------------------
	 * 使用したスキル名の記録変数.
	 */
	public Player.SkillID initiaterUsedSkill;
	public Player.SkillID initiaterOpponentSkill;
	
	public Player.SkillID lastPasserUsedSkill;
	public Player.SkillID lastPasserSecondSkill;
	public Player.SkillID lastPasserOponentSkill;
	
	public Player.SkillID shooterUsedSkill;
	public Player.SkillID shooterSecondSkill;
	public Player.SkillID shooterThirdSkill;
	public Player.SkillID shooterOpponentSkill;

	public Player.SkillID keeperSkill;

	public Player.SkillID sideBackSkillInCutInShotScene;
	public Player.SkillID sideBackSecondSprint;
	
	public Player.SkillID[]	exInitiatorUsedSkills;
	public Player.SkillID[]	exLastPasserUsedSkills;

	/*----------------------------------------------------------------
	 * 実際に処理として使用したスキルとスキル成功率の記録変数.
	 * ログ出力に利用する.
	 * 形式は「スキル名,スキル成功率(H:Hidden スキル，N:NON,S:Stone スキル)」
	 * 
	 */
	public int skillLevel; // エフェクト表示を行うスキルレベル

	/// <summary>
	/// Holds one entry per UseSkillIndex slot. Awake fills every slot, so indexed writes such as
	/// those in SideToC_Cross and DribbleSucceeded stay in range.
	/// </summary>
	public List<string> useSkillChecking;
	
	// スキル成功率の乗数
	int	shooterSkillIntensityRatio = FinishPatternUtil.BASE_INTENSITY_RATIO;
	
	/*----------------------------------------------------------------
	 * スキル適用の記録をするためのパラメータ.
	 * プレイパターン中に複数回スキルが発動判定されるケースがあり
	 * その記録をするための変数.
	 */
	int overlappedActiveSkillRatio;		// overlappedSpecialPassSkill
	int overlappedSkillRatio;			// overlappedPassSkillRatio;
	int mayaOverlappedSkillRatio;		// mayaOverlappedSkillRatio
	public bool defenderOverlapped;		// Has DefenseKing, OneOnOne been activated already.
	public bool mayaYoshidaOverlapped;	// Has YoshidaSuddenBlind or MayaSuddenDazzle already been activated already.
	public bool mayaYoshidaOverlapped2;	// This is for Attackers 3 pile ups the second time or later.

	// To record who (initiator or passer) and with which skill was intercepted
	public bool	isIntercepted;
	public GameObject	interceptor;
	/// <summary>
	/// False for left-side patterns and true for right-side ones. The free kicks always set it
	/// false.
	/// </summary>
	public bool	reverseFlag;
	
	private int keeperBreakingPower;
	private int keeperToughness;

	private int exp;
	
	private FinishPatternUtil.SKillSet	skillSet;

	public GameObject anotherSideStriker;
	public float[,] lastFactor;
	/// <summary>
	/// Stores the base skill category next to each actual skill ID, so a check such as
	/// IsEqualSkillCategory can tell which family fired.
	/// </summary>
	public PlayerUsedBaseSkill usedBaseSkills = new PlayerUsedBaseSkill();


	/*==============================================================
	 * 【メソッド名 】	:	Awake()
	 * 【概　　要】	:	初期化処理
	 *==============================================================
	 */
	void Awake()
	{
		 // Keeps this component alive across scene loads.
		 DontDestroyOnLoad(this);
		
		TheGame game;
		// If no TheGame object exists, exp keeps its default of zero.
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if (game) { exp = game.award_finish_exp; }

		randomAdjuster = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAY_RANDOM_FACTOR").floatValue;
		playerSelectRandomFactor = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("PLAYER_SELECT_RANDOM_FACTOR").floatValue;
		savingRate = ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_SAVING_FACTOR").floatValue;

		useSkillChecking = new List<string>();
		
		// Seeds every slot with the "-1,-1,-1,-1" placeholder so each slot has a value before any
		// skill is logged.
		for (int i=0; i<(int)UseSkillIndex.All; i++)
		{
			useSkillChecking.Add("-1,-1,-1,-1"); // skill_ID, Random, Max, Level
		}
	}
	
	/*==============================================================
	 * 【メソッド名 】	:	PenaltyKick()
	 * 【概　　要】	:	PKパターンの実装
	 *==============================================================
	 */
	public void PenaltyKick()
	{
		// Clears skill records left over from the previous sequence before the kicker is chosen.
		ClearSkill();
		
		previousShooter = shooter;
		
		//キッカー選択
		SelectPenaltyKicker();

		// A penalty is a single stage: the kicker faces the keeper directly, with no passing or
		// shot-chance checks.
		didSuccess = vsKeeper(ShotType.PK, Player.SkillID.Sp_Top, Player.SkillID.StopPK);

		if (didSuccess)
		{
			Goal();
			result_PK = Result.Goaled;
			
			Debug.Log("PK Goaled");
		}
		else
		{
			result_PK = Result.ShotSaved;

			Debug.Log("Keeper Saved");
		}
	}

	//------------------------------------------------
	/// フリーキック用にファウルシーン用に別途保持してあるプレイヤー状態を更新する
	//------------------------------------------------
	public void SetPlayerObjectsForFoulScene()
	{
		// L_FreeKick calls this before reselecting players, so the foul scene keeps the players
		// from the play that drew the foul. A foul in a cross, for example, keeps that cross's
		// last passer and marker.
		initiatorInFoulScene				= initiator;
		initiatorOpponentInFoulScene		= initiatorOpponent;
		lastPasserInFoulScene				= lastPasser;
		lastPasserOpponentInFoulScene		= lastPasserOpponent;
		shooterInFoulScene					= shooter;
		shooterOpponentInFoulScene			= shooterOpponent;
	}

	/*==============================================================
	 * 【メソッド名 】	:	L_FreeKick()
	 * 【概　　要】	:	L_FreeKickパターンの実装
	 *==============================================================
	 */
	public void L_FreeKick()
	{
		ClearSkill();

		reverseFlag = false;			// 左右反転無し
		this.SetPlayerObjectsForFoulScene();

		SelectFreeKicker();				//ファウルの発生する背番号帯を前提にFK Takerをチーム内から無作為選択。通常キッカー属性かそのバックアップ
		SelectItitiator(20,4);			//with FreeKick
		SelectInitiatorOpponent(20, 3);	//with FreeKick
		SelectLastPasser(20, 4);		//with FreeKick
		SelectLastPasserOpponent(20, 4);//with FreeKick
		SelectShooterOpponent(20, 4);	//with FreeKick

		// A long-range free kick skips CanShoot and goes straight to the keeper duel. A save also
		// calls BreakTheKeeper.
		didSuccess = vsKeeper(ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);
		
		if (didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			
			Debug.LogWarning("Goaled");	
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			
			BreakTheKeeper();
			
			Debug.LogWarning("Keeper Saved");
		}
	}
	
	/*==============================================================
	 * 【メソッド名 】	:	ShortRange_FreeKick()
	 * 【概　　要】	:	ShortRange_FreeKickパターンの実装
	 *==============================================================
	 */
	public void ShortRange_FreeKick()
	{
		ClearSkill();
		
		reverseFlag = false;			// 左右反転無し
		this.SetPlayerObjectsForFoulScene();	// ClearSkillで初期化されてしまうから…
		
		SelectTwoFreeKickers();			//ファウルの発生する背番号帯を前提にFK Takerをチーム内から無作為選択。通常キッカー属性かそのバックアップ
		SelectItitiator(20,5);			//with FreeKick
		SelectInitiatorOpponent(20, 3);	//with FreeKick
		SelectLastPasser(20, 5);		//with FreeKick
		SelectLastPasserOpponent(20, 5);//with FreeKick
		SelectShooterOpponent(20, 5);	//with FreeKick

		// Draws 0–99 and compares it with 100 times a configured ratio. With a ratio of 0.7 the
		// threshold is 70: draws of 71–99 (29 of 100) give the second kicker a normal FreeKick
		// shot, and draws of 0–70 give a ShortRangeFK. A draw equal to the threshold falls to
		// ShortRangeFK because the test is a strict >.
		int	randomSelector = UnityEngine.Random.Range(0, 100);
		string	RatioKey = (isKeeperFk ? "SHORTRANGE_FK_SELECT_GK_RATIO" : "SHORTRANGE_FK_SELECT_RATIO");
		if (randomSelector > (int)(100 * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(RatioKey).floatValue))
		{
			this.secondKickersShot = true;
			whichTypeOfShot = ShotType.FreeKick;
			didSuccess = vsKeeper(ShotType.FreeKick, Player.SkillID.SpinlessShot, Player.SkillID.SuperSaving);
		}
		else
		{
			whichTypeOfShot = ShotType.ShortRangeFK;
			didSuccess = vsKeeper(ShotType.ShortRangeFK, Player.SkillID.TechnicalKick, Player.SkillID.PunchingSave);
		}

		if (didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;
			
			Debug.LogWarning("Goaled");	
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			
			BreakTheKeeper();
			
			Debug.LogWarning("Keeper Saved");
		}
	}
	

	/*==============================================================
	 * 【メソッド名 】	:	CtoC_Middle()
	 * 【概　　要】	:	CtoC_Middleパターンの実装
	 *==============================================================
	 */
	public void CtoC_Middle()
	{
		// Opponents and the shooter are selected before the initiator and last passer. The bonus
		// below reads the shooter, so the shooter must be chosen first.
		SelectInitiatorOpponent(13, 9);
		SelectLastPasserOpponent(13, 9);
		SelectShooterOpponent(13, 9);
		SelectShooter(20, 2, false, false);
		
		SelectItitiator(3, 6);
		SelectLastPasser(3, 6);
		
		// The bonus is a random int in [0, ShotPower), then scaled by a constant that defaults to
		// 1. With power 80 and a draw of 60 at a factor of 1.2, the bonus is 72. A ShotPower of 0
		// gives 0. The bonus is kept in degreesOfSuccess[4].
		lastPassBonus = GetParameter(shooter.GetComponent<FieldPlayer>(), (int)FieldPlayer.parameterIDs.ShotPower);
		lastPassBonus = UnityEngine.Random.Range(0, lastPassBonus);
		lastPassBonus = ( int ) (lastPassBonus * MatchConstantDataManager.GetFloat("CANSHOOT_MIDDLE_OFFENSE_ADVANCE_RATE", 1f));
		degreesOfSuccess[4] = lastPassBonus;
		
		// This pattern has no initiate, pass or shot-chance stages. It goes straight to the
		// keeper.
		didSuccess = vsKeeper(ShotType.Kick, Player.SkillID.SpinlessShot, Player.SkillID.PunchingSave);
	
		if (didSuccess)
		{
			Goal();
			LevelOfSuccess = Result.Goaled;			
			Debug.LogWarning("Goaled");			
		}
		else
		{
			LevelOfSuccess = Result.ShotSaved;
			BreakTheKeeper();
			Debug.LogWarning("Keeper Saved");
		}
		
	}
	
	/*==============================================================
	 * 【メソッド名 】	:	LtoC_Cross
	 * 【概　　要】	:	LtoC_Crossパターンの実装
	 *==============================================================
	 */
	public void LtoC_Cross()
	{
		SideToC_Cross(Side.Left);
	}

	/*==============================================================
	 * 【メソッド名 】	:	RtoC_Cross()
	 * 【概　　要】	:	RtoC_Crossパターンの実装
	 *==============================================================
	 */
	public void RtoC_Cross()
	{
		SideToC_Cross(Side.Right);
	}

	/// <summary>
	/// Shared by both cross patterns. The two sides differ only in the last passer's selector index
	/// (0 or 1) and the last passer's marker index (11 or 10).
	/// </summary>
	private void SideToC_Cross(Side side)
	{
		if (side == Side.Left)
			reverseFlag = false;
		else
			reverseFlag = true;
		
		if (side == Side.Left)
		{
			SelectItitiator(2,8);
			SelectInitiatorOpponent(9, 9,Player.SkillID.Intercept);
			SelectLastPasser(0, 4);
			SelectLastPasserOpponent(11, 4);
			SelectShooter(3,6, true, true);
			SelectShooterOpponent(12, 9);
		}
		else
		{
			SelectItitiator(2,8);
			SelectInitiatorOpponent(9, 9,Player.SkillID.Intercept);
			SelectLastPasser(1, 4);
			SelectLastPasserOpponent(10, 4);
			SelectShooter(3,6, true, true);
			SelectShooterOpponent(12, 9);
		}

		// On an interception, the interceptor becomes the initiator. The skill is logged as
		// Intercept, or its higher variant if that player has one, with fixed "100(H)" roll and
		// threshold entries. The opponent skill is cleared, and the sequence still continues to
		// InitiateAttack.
		if (isIntercepted)
		{
			initiator = interceptor;
			// changing InitiatorSkill to Intersept
			Player.SkillID skillID =  Player.SkillID.Intercept;
			FieldPlayer	fieldPlayer = initiator.GetComponent<FieldPlayer>();
			if ( FinishPatternUtil.GetHigherSkillRatios( out skillSet, fieldPlayer, Player.SkillID.Intercept) == true )
			{
				skillID = skillSet.Id;
			}
			this.useSkillChecking[(int)UseSkillIndex.InitiaterUsedSkill] = skillID+",100(H),100(H),"+this.initiator.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
			this.initiaterUsedSkill = skillID;
			this.usedBaseSkills.initiaterUsedSkill_base = Player.SkillID.Intercept;
			this.initiaterOpponentSkill = Player.SkillID.NULL;
			this.usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.NULL;
			// end
			Debug.Log("Initiator = Interceptor "+initiator);	
		}
		else
		{
			// SelectCutIn can divert the play into a cut-in dribble or a back-pass variant, and
			// each of those returns at once. Any other result carries on with the cross.
			CutInOrRetreat retreatOrCutInDrible = SelectCutIn(lastPasser.GetComponent<FieldPlayer>(), shooter.GetComponent<FieldPlayer>(), shooterOpponent.GetComponent<FieldPlayer>(), side);
			if (retreatOrCutInDrible == CutInOrRetreat.CutInDribble)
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
			else if (retreatOrCutInDrible == CutInOrRetreat.Retreat)
			{
				if (side == Side.Left)
				{
					LtoC_Cross_backpass();
				}
				else
				{
					RtoC_Cross_backpass();
				}
				return;
			}
		}
		
		// A failed initiation gives the opposite side's cross ID to Intercepted, not this side's.
		didSuccess = InitiateAttack(8, Player.SkillID.Regista, Player.SkillID.Intercept);
			
		if (didSuccess == false)
		{
			if (side == Side.Left)
				Intercepted((int)Formation.FinishPattern.RtoC_Cross);
			else
				Intercepted((int)Formation.FinishPattern.LtoC_Cross);
			return;
		}
		
		didSuccess = LastPass(4, 4, Player.SkillID.DriveRun, Player.SkillID.CrossAccuracy, true, null, pr_cross_lastPasser);
		if (didSuccess == false)
		{
			LevelOfSuccess = Result.AssistFailed;
			Debug.Log("Failed To Assist");
		}
		else
		{
			// After a successful cross, a foul on the last passer switches the sequence to a
			// left-side free kick and stops the cross.
			didSuccess = isFauled(lastPasser, lastPasserOpponent, 4, 4);

			if (didSuccess == true)
			{
				FinishPatternID = (int)Formation.FinishPattern.L_FreeKick;
				this.L_FreeKick();
				return;
			}

			didSuccess = CanShoot(ShotType.KickOrHead, Player.SkillID.DirectShot, Player.SkillID.NULL, Player.SkillID.ChasingInBackPass, false, null, pr_cross_shooter);
			
			//-------------------------ANOTHER STRIKER TEST --------------------------------------
			if (whichTypeOfShot == ShotType.DirectShot)
			{
				if (side == Side.Left)
					anotherSideStriker = SelectAnotherSideForward(Side.Right);
				else if (side == Side.Right)
					anotherSideStriker = SelectAnotherSideForward(Side.Left);
				
			}
			else if (whichTypeOfShot == ShotType.Head)
			{
				if (side == Side.Left)
					anotherSideStriker = SelectAnotherSideForward(Side.Left);
				else
					anotherSideStriker = SelectAnotherSideForward(Side.Right);
				
			}
			//: -------------------------ANOTHER STRIKER TEST END --------------------------------------
		
			
			if (didSuccess == false)
			{
				LevelOfSuccess = Result.ShotFailed;
				Debug.Log("Shot Failed");	
			}
			else
			{
				// The keeper duel uses whatever shot type CanShoot left in whichTypeOfShot, with
				// no attacker skill. Unlike the free-kick patterns, a save here does not call
				// BreakTheKeeper.
				didSuccess = vsKeeper(whichTypeOfShot, Player.SkillID.NULL, Player.SkillID.PunchingSave);

				if (didSuccess)
				{
					Goal();
					LevelOfSuccess = Result.Goaled;
					
					Debug.LogWarning("Goaled");	
				}
				else
				{
					LevelOfSuccess = Result.ShotSaved;
					
					Debug.LogWarning("Keeper Saved");
				}
			}
		}		
	}
	

	/*==============================================================
	 * 【メソッド名 】	:	CtoL_TwoTopCounter()
	 * 【概　　要】	:	CtoL_TwoTopCounterパターンの実装
	 *==============================================================
	 */
	public void CtoL_TwoTopCounter()
	{
		CtoSide_TwoTopCounter(Side.Left);
	}

	/*==============================================================
	 * 【メソッド名 】	:	CtoR_TwoTopCounter()
	 * 【概　　要】	:	CtoR_TwoTopCounterパターンの実装
	 *==============================================================
	 */
	public void CtoR_TwoTopCounter()
	{
		CtoSide_TwoTopCounter(Side.Right);
	}

	/// <summary>
	/// Both sides use the same initiator and opponents. The side swaps the last passer (4 or 5),
	/// the shooter (5 or 4) and the last passer's marker (11 or 10).
	/// </summary>
	public void CtoSide_TwoTopCounter(Side side)
	{
		if (side == Side.Left)
			reverseFlag = false;
		else
			reverseFlag = true;

		if (side == Side.Left)
		{
			SelectItitiator(2, 7);
			SelectInitiatorOpponent(9, 9);
			SelectLastPasser(4, 4);
			SelectLastPasserOpponent(11, 4);
			SelectShooter(5, 4, false, false);
			SelectShooterOpponent(12, 4);//anothersideForwads of Counter side is used for decision. here opponent anothersideFw is set to keeper defense
		}
		else
		{
			SelectItitiator(2, 7);
			SelectInitiatorOpponent(9, 9);
			SelectLastPasser(5, 4);
			SelectLastPasserOpponent(10, 4);
			SelectShooter(4, 4, false, false);
			SelectShooterOpponent(12, 4);//anothersideForwads of Counter side is used for decision. here opponent anothersideFw is set to keeper defense
		}
		
		// Only a Goaled result calls Goal(). Every other outcome is just stored.
		LevelOfSuccess = LogicTwoTopCounter();
		
		if (LevelOfSuccess == Result.Goaled)
		{
			Goal();
		}
	}
	
	/// <summary>
	/// Runs the counter stages in order and returns the first failing stage's Result, or Goaled if
	/// every stage passes.
	/// </summary>
	private Result LogicTwoTopCounter()
	{
		Result	result = Result.Goaled;
		didSuccess = InitiateAttack(7, Player.SkillID.TechnicalPass, Player.SkillID.NULL, ps_2TopCounter_initiator);

		if (!didSuccess)
		{
			result = Result.InitiateFailed;
		}
		else
		{
			didSuccess = LastPass(4, 4, Player.SkillID.CounterAttack, Player.SkillID.Sprint, true, pst_2TopCounter_lastPasser);
			if (!didSuccess)
			{
				result = Result.AssistFailed;
			}
			else
			{
				Player.SkillID defenderSkill = Player.SkillID.SuperClear;
				// If the last pass fired a CounterAttack-category skill, the shooter's defender
				// gets no skill. Otherwise the defender tests SuperClear.
				if (FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.CounterAttack, this.lastPasserUsedSkill))
				{
					defenderSkill = Player.SkillID.NULL;
				}
				didSuccess = CanShoot(ShotType.Counter, Player.SkillID.KillerPass, Player.SkillID.CounterAttack, defenderSkill, false, ps_2TopCounter_shooter);
				if (!didSuccess)
				{
					result = Result.ShotFailed;
				}
				else
				{
					// The keeper duel always uses the DirectShot type in this pattern, whatever
					// CanShoot chose.
					didSuccess = vsKeeper(ShotType.DirectShot, Player.SkillID.DirectShot, Player.SkillID.SuperSaving, psgk_2TopCounter_keeper);
					if (didSuccess)
					{
						result = Result.Goaled;
					}
					else
					{
						result = Result.ShotSaved;
					}
				}
			}
		}
		return	result;
	}


	/*==============================================================
	 * 【メソッド名 】	:	LtoC_TikiTaka()
	 * 【概　　要】	:	LtoC_TikiTakaパターンの実装
	 *==============================================================
	 */
	public void LtoC_TikiTaka()
	{
		SidetoC_TikiTaka(Side.Left);
	}

	/*==============================================================
	 * 【メソッド名 】	:	RtoC_TikiTaka()
	 * 【概　　要】	:	RtoC_TikiTakaパターンの実装
	 *==============================================================
	 */
	public void RtoC_TikiTaka()
	{
		SidetoC_TikiTaka(Side.Right);
	}

	public void SidetoC_TikiTaka(Side side)
	{
		if (side == Side.Left)
			reverseFlag = false;
		else
			reverseFlag = true;

		// Tiki-taka picks only the attackers with selectors. The defenders come from fixed
		// formation slots in SelectOpponentsInTikiTaka.
		if (side == Side.Left)
		{
			SelectItitiator(0, 7);
			SelectLastPasser(8, 7);
			SelectShooter(3, 8, false, false);
			SelectOpponentsInTikiTaka(Side.Left);
		}
		else
		{
			SelectItitiator(1, 7);
			SelectLastPasser(8, 7);
			SelectShooter(3, 8, false, false);
			SelectOpponentsInTikiTaka(Side.Right);
		}
		
		LevelOfSuccess = LogicTikiTaka();
		
		if (LevelOfSuccess == Result.Goaled)
		{
			Goal();
		}
	}
	
	
	/// <summary>
	/// Maps the opponent's back-line size to fixed fieldPlayers indices. On the left with four at
	/// the back, the initiator's, last passer's and shooter's opponents are indices 1, 0 and 2. Any
	/// count other than 2, 3 or 4 leaves the three opponent fields as they were.
	/// </summary>
	private void SelectOpponentsInTikiTaka(Side side)
	{
		Team	opponent = (team == playerTeam ? opposingTeam : playerTeam);

		int	lastLineCount = opponent.roleIndex[(int)Team.Roles.LastLine].Length;
		if (side == Side.Left)
		{
			if(lastLineCount == 3)
			{
				initiatorOpponent	= opponent.fieldPlayers[2];
				lastPasserOpponent	= opponent.fieldPlayers[1];
				shooterOpponent		= opponent.fieldPlayers[0];
			}
			else if(lastLineCount == 4)
			{
				initiatorOpponent	= opponent.fieldPlayers[1];
				lastPasserOpponent	= opponent.fieldPlayers[0];
				shooterOpponent		= opponent.fieldPlayers[2];
			}
			else if(lastLineCount == 2)
			{
				initiatorOpponent	= opponent.fieldPlayers[1];
				lastPasserOpponent	= opponent.fieldPlayers[2];
				shooterOpponent		= opponent.fieldPlayers[0];
			}
		}
		else if (side == Side.Right)
		{
			if(lastLineCount == 3)
			{
				initiatorOpponent	= opponent.fieldPlayers[0];
				lastPasserOpponent	= opponent.fieldPlayers[1];
				shooterOpponent		= opponent.fieldPlayers[2];
			}
			else if(lastLineCount == 4)
			{
				initiatorOpponent	= opponent.fieldPlayers[0];
				lastPasserOpponent	= opponent.fieldPlayers[1];
				shooterOpponent		= opponent.fieldPlayers[3];
			}
			else if(lastLineCount == 2)
			{
				initiatorOpponent	= opponent.fieldPlayers[0];
				lastPasserOpponent	= opponent.fieldPlayers[2];
				shooterOpponent		= opponent.fieldPlayers[1];
			}
		}
	}


	private Result LogicTikiTaka()
	{
		Result	result = Result.Goaled;
		
		// Allocates the two slots that the first and third passes write to, at indices 0 and 1.
		// This must run before those passes.
		ExpandUsedSkills(2, 
			ref exLastPasserUsedSkills, ref usedBaseSkills.exLastPasserUsedSkills_base);
		
		// The four passes build up lastPassBonus in this order, and LastPass runs only after all
		// four.
		LogicTikiTaka_1stPass();
		LogicTikiTaka_2ndPass();
		LogicTikiTaka_3rdPass();
		LogicTikiTaka_4thPass();
		
		didSuccess = LastPass(7, 9, Player.SkillID.TechnicalPass, Player.SkillID.NULL, false, pst_tikitaka_lastPasser);
		
		if (!didSuccess)
		{
			result = Result.AssistFailed;
		}
		else
		{
			didSuccess = CanShoot(ShotType.Kick, Player.SkillID.NULL, Player.SkillID.Fantasista, Player.SkillID.DefenseCovering, false, pss_tikitaka_shooter);
			if (!didSuccess)
			{
				result = Result.ShotFailed;
			}
			else
			{
				didSuccess = vsKeeper(ShotType.DirectShot, Player.SkillID.ControlShot, Player.SkillID.OneOnOne, psgk_tikitaka_keeper);
				if (didSuccess)
				{
					result = Result.Goaled;
				}
				else
				{
					result = Result.ShotSaved;
				}
			}
		}
		
		return	result;
	}

	private void LogicTikiTaka_1stPass()
	{
		// First Pass
		FieldPlayer	lastPasserFp = lastPasser.GetComponent<FieldPlayer>();

		// Assist Phase
		float assist = CalcPlayerParam(lastPasserFp, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_1_ASSIST");
		float control = CalcPlayerParam(lastPasserFp, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_1_CONTROL");
		// Uses = rather than +=, which resets the bonus carried over from any earlier sequence.
		lastPassBonus = (int)(assist + control);  
		
		// Skill Phase
		lastPassBonus += TestAndEmitSkill(lastPasserFp, null, 
			Player.SkillID.TechnicalPass, ref exLastPasserUsedSkills[0], ref usedBaseSkills.exLastPasserUsedSkills_base[0]);
		
		// Keeps a snapshot after the first pass. The second pass keeps degreesOfSuccess[1], and
		// the third and fourth passes keep none.
		degreesOfSuccess[0] = lastPassBonus;
	}
	
	private void LogicTikiTaka_2ndPass()
	{
		// Second Pass
		FieldPlayer	initiatorFp = initiator.GetComponent<FieldPlayer>();
		FieldPlayer	initiatorOpponentFp = initiatorOpponent.GetComponent<FieldPlayer>();

		// Assist / Defense Phase
		float assist = CalcPlayerParam(initiatorFp, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_2_ASSIST");
		float control = CalcPlayerParam(initiatorFp, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_2_CONTROL");
		float defense = CalcPlayerParam(initiatorOpponentFp, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_2_DEFENSE");
		// Each side draws a float between its score and its score times randomAdjuster, truncated
		// to int. With attack 60, defense 50 and a factor of 1.5, the draws fall in 60–90 and
		// 50–75. Draws of 80 and 55 add 25; if the defender's draw is higher, the bonus drops.
		int initiatorRandom = (int)UnityEngine.Random.Range(assist + control, (assist + control) * randomAdjuster);
		int initiatorOpponentRandom = (int)UnityEngine.Random.Range(defense, defense * randomAdjuster);
		
		// Only the duel winner gains experience, and the same player loses energy. A tie goes to
		// the defender.
		if (initiatorRandom > initiatorOpponentRandom)
		{
			GainEXP(initiatorFp);
			ReduceFieldPlayerEnergy(initiatorFp);
		}
		else
		{
			GainEXP(initiatorOpponentFp);
			ReduceFieldPlayerEnergy(initiatorOpponentFp);
		}
		lastPassBonus += initiatorRandom - initiatorOpponentRandom;

		// Skill Phase
		lastPassBonus += TestAndEmitSkill(initiatorFp, initiatorOpponentFp, 
			Player.SkillID.TechnicalPass, ref initiaterUsedSkill, ref usedBaseSkills.initiaterUsedSkill_base);

		degreesOfSuccess[1] = lastPassBonus;
	}
	
	private void LogicTikiTaka_3rdPass()
	{
		// Third Pass
		FieldPlayer	lastPasserFp = lastPasser.GetComponent<FieldPlayer>();

		// Assist Phase
		float assist = CalcPlayerParam(lastPasserFp, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_3_ASSIST");
		float control = CalcPlayerParam(lastPasserFp, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_3_CONTROL");
		lastPassBonus += (int)(assist + control); 
		
		// Skill Phase
		bool forceEmit = FinishPatternUtil.IsEqualSkillCategory(Player.SkillID.TechnicalPass, exLastPasserUsedSkills[0]);
		lastPassBonus += TestAndEmitSkill(lastPasserFp, null, 
			Player.SkillID.TechnicalPass, ref exLastPasserUsedSkills[1], 
			ref usedBaseSkills.exLastPasserUsedSkills_base[1],
			forceEmit);
	}
	
	
	private void LogicTikiTaka_4thPass()
	{
		// Fourth Pass
		FieldPlayer	shooterFp = shooter.GetComponent<FieldPlayer>();
		// The fourth pass pits the shooter against the last passer's marker, and any skill is
		// recorded as shooterThirdSkill.
		FieldPlayer	lastPasserOpponentFp = lastPasserOpponent.GetComponent<FieldPlayer>();
		
		// Assist / Defense Phase
		float assist = CalcPlayerParam(shooterFp, FieldPlayer.parameterIDs.Assist, "TIKI_TAKA_ATTACK_4_ASSIST");
		float control = CalcPlayerParam(shooterFp, FieldPlayer.parameterIDs.Control, "TIKI_TAKA_ATTACK_4_CONTROL");
		float defense = CalcPlayerParam(lastPasserOpponentFp, FieldPlayer.parameterIDs.Defense, "TIKI_TAKA_DEFENSE_4_DEFENSE");
		int shooterRandom = (int)UnityEngine.Random.Range(assist + control, (assist + control) * randomAdjuster);
		int lastPasserOpponentRandom = (int)UnityEngine.Random.Range(defense, defense * randomAdjuster);
		
		if (shooterRandom > lastPasserOpponentRandom)
		{
			GainEXP(shooterFp);
			ReduceFieldPlayerEnergy(shooterFp);
		}
		else
		{
			GainEXP(lastPasserOpponentFp);
			ReduceFieldPlayerEnergy(lastPasserOpponentFp);
		}
		lastPassBonus += shooterRandom - lastPasserOpponentRandom;

		// Skill Phase
		lastPassBonus += TestAndEmitSkill(shooterFp, lastPasserOpponentFp, 
			Player.SkillID.TechnicalPass, ref shooterThirdSkill, ref usedBaseSkills.shooterThirdSkill_base);
	}
	

	/// <summary>
	/// Replaces both referenced arrays with new ones of the given length, with every entry set to
	/// SkillID.NULL.
	/// </summary>
	void ExpandUsedSkills(int count, ref Player.SkillID[] exUsedSkills, ref Player.SkillID[] exUsedBaseSkills)
	{
		exUsedSkills = new Player.SkillID[count];
		exUsedBaseSkills = new Player.SkillID[count];
		for (int i=0; i<count; i++)
		{
			exUsedSkills[i] = Player.SkillID.NULL;
			exUsedBaseSkills[i] = Player.SkillID.NULL;
		}
	}
	
	/// <summary>
	/// スキルのテスト発動とその結果の記録.
	/// </summary>
	/// <param name="emitBaseSkill">発動スキル</param>
	/// <param name="usedSkill">依存する行動で使われたスキル記録</param>
	/// <param name="usedBaseSkill">依存する行動で使われた元スキル記録</param>
	/// <param name="forceEmit">強制発動</param>	
	/// <returns>スキルが発動した場合、その強度</returns>
	int TestAndEmitSkill(FieldPlayer attacker, FieldPlayer defender,
		Player.SkillID emitBaseSkill, ref Player.SkillID usedSkill, ref Player.SkillID usedBaseSkill, bool forceEmit = false)
	{
		// The threshold stays 0 when the player has no matching skill. Since rand is 0–99, the
		// skill then never fires and 0 is returned. With threshold 30, draws 0–29 fire, a 30%
		// chance. forceEmit raises the threshold to 100, so an owned skill always fires.
		int ret = 0;
		int skillThreshold = 0;
		if ( FinishPatternUtil.GetHigherSkillRatios( out skillSet, attacker, emitBaseSkill) == true )
		{
			skillThreshold = skillSet.Value;
			if (forceEmit)
				skillThreshold = 100;
        }
		int rand = UnityEngine.Random.Range(0, 100);

		if (rand < skillThreshold)
		{//Success
			// On success, records the actual and base skill IDs through the refs, gives experience
			// to the attacker and takes energy from the defender if one was passed. The returned
			// value is the skill's intensity.
			usedSkill = skillSet.Id;
			usedBaseSkill = emitBaseSkill;
			ret = attacker.GetSkillIntensityByLogicID(skillSet.Id, skillSet.IntensityRatio);

			GainEXP(attacker);
			if(defender != null)
			{
				ReduceFieldPlayerEnergy(defender);
			}
		}
		
		return ret;
	}

	
	float CalcPlayerParam(Player player, FieldPlayer.parameterIDs paramId, string constName)
	{
		// Non-FieldPlayer inputs give 0. The cast call binds to the more specific FieldPlayer
		// overload, so it does not recurse.
		if (player is FieldPlayer)
			return CalcPlayerParam((FieldPlayer)player, paramId, constName);
		else
			return 0;
	}

	float CalcPlayerParam(FieldPlayer fieldPlayer, FieldPlayer.parameterIDs paramId, string constName)
	{
		// Raw parameter times a named match constant. For example, Assist 70 at 0.5 gives 35.
		return GetParameter(fieldPlayer, (int)paramId) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(constName).floatValue;
	}

	float CalcPlayerParamGk(GoalKeeper goalKeeper, int param, string constName)
	{
		// Keeper version of the same calculation, reading the stat through GKParam.
		return GKParam(goalKeeper, param) * ManagerBase<MatchConstantDataManager, MatchConstantData>.Get(constName).floatValue;
	}
	
	/*==============================================================
	 * 【メソッド名 】	:	CtoC_Dribble()
	 * 【概　　要】	:	CtoC_Dribbleパターンの実装
	 *==============================================================
	 */
	public	void	CtoC_Dribble()
	{
		// DribblePower reads the shooter field for the dribbler's stats.
		SelectDribbler();
		SelectInitiatorOpponent(9, 9, Player.SkillID.Intercept);
		SelectLastPasserOpponent(13, 9);
		SelectShooterOpponent(13, 9);
		SelectLastPasser(20, 6);

		// Keeps the dribble roll in degreesOfSuccess[3] as this pattern's bonus.
		lastPassBonus = DribblePower();
		degreesOfSuccess[3] = lastPassBonus;

		didSuccess = DribbleSucceeded();
		
		if (!didSuccess)
		{
			// A dribble stopped by an intercept skill is handed to Intercepted with the central
			// middle-shot pattern ID.
			Intercepted((int)Formation.FinishPattern.CtoC_Middle);
			return;
		}

		didSuccess = CanShoot(ShotType.ControlShot, Player.SkillID.NULL, Player.SkillID.Dribbling, Player.SkillID.Chasing, false);

		if (!didSuccess)
		{
			LevelOfSuccess = Result.ShotFailed;
			
			Debug.Log("Shot Failed");	
		}
		else
		{
			didSuccess = vsKeeper(ShotType.OneOnOne, Player.SkillID.NULL, Player.SkillID.OneOnOne);
		
			if (didSuccess)
			{
				Goal();
				LevelOfSuccess = Result.Goaled;
				
				Debug.LogWarning("Goaled");
			}
			else
			{
				LevelOfSuccess = Result.ShotSaved;
				
				Debug.LogWarning("Keeper Saved");
			}
		}

	}

	/*==============================================================
	 * 【メソッド名 】	:	DribblePower()
	 * 【概　　要】	:	ドリブルのテスト.
	 *==============================================================
	 */
	int	DribblePower()
	{
		FieldPlayer	shooterFp = shooter.GetComponent<FieldPlayer>();

		// Each weighted term is truncated to int on its own before summing. Agility 50×0.4=20,
		// speed 60×0.3=18 and control 70×0.5=35 give 73, so the result is 0–72. A total of 0 gives
		// 0.
		int powerMax = (int)(GetParameter(shooterFp, (int)FieldPlayer.parameterIDs.Agility) * 
				ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_AGILITY_FACTOR").floatValue)
        	+ (int)(GetParameter(shooterFp, (int)FieldPlayer.parameterIDs.Speed) * 
				ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_SPEED_FACTOR").floatValue)
			+ (int)(GetParameter(shooterFp, (int)FieldPlayer.parameterIDs.Control) * 
				ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("DRIBBLLE_CONTROL_FACTOR").floatValue);   
		return UnityEngine.Random.Range(0, powerMax);
	}
	
	/*==============================================================
	 * 【メソッド名 】	:	DribbleSucceeded()
	 * 【概　　要】	:	ドリブルに対するインターセプトスキルのテスト.
	 *==============================================================
	 */
	bool DribbleSucceeded()
	{
		bool result;

		// A defender with no intercept skill keeps a threshold of 0, so the dribble always
		// succeeds.
		int opponentThreshold = 0;

		Player.SkillID skillID = Player.SkillID.Intercept;

		FieldPlayer	fieldPlayer = initiatorOpponent.GetComponent<FieldPlayer>();
		if ( FinishPatternUtil.GetHigherSkillRatios( out skillSet, fieldPlayer, Player.SkillID.Intercept) == true )
		{
			opponentThreshold = skillSet.Value;
			skillID = skillSet.Id;
		}
		
		int opponentRandom = UnityEngine.Random.Range(0, 100);

		// The roll is logged whenever the defender owns the skill with a positive use ratio, even
		// if the roll does not fire.
		if (Player.GetSkillUseRatioByLogicID(skillID, fieldPlayer.ownedSkill) > 0)
		{ 
			this.useSkillChecking[(int)UseSkillIndex.InitiaterOpponentSkill] = skillID + "," + opponentRandom + "," + opponentThreshold + "," + initiatorOpponent.GetComponent<FieldPlayer>().GetSkillRatioMutiplier();
		} 
		
		// When the intercept fires, it records the skill and the interceptor and reports failure
		// to the caller.
		if (opponentRandom < opponentThreshold)
		{
			Debug.Log(fieldPlayer.GetSkillNameByLogicID(skillID));
			initiaterOpponentSkill = skillID;
			usedBaseSkills.initiaterOpponentSkill_base = Player.SkillID.Intercept;
			
			interceptor = initiatorOpponent;
			result = false;
		}
		else
		{
			result = true;
		}

		return	result;
	}
	
	/// <summary>
	/// カットインドリブルのスキル判定.
	/// </summary>
	/// <param name="dribbler">可能性を持つドリブラー</param>
	/// <returns>スキル指定が入る。指定が無い場合はSkillID.NULL</returns>
	Player.SkillID CutInDribbleSkill(FieldPlayer dribbler)
	{
		// Returns the highest-ratio skill from the Dribble group with no random roll, or NULL if
		// none qualifies.
		if ( FinishPatternUtil.GetHigherSkillRatiosInGroup( out skillSet, dribbler, SkillGroupCategory.Dribble) == true )
		{
			return skillSet.Id;
		}
		return Player.SkillID.NULL;
	}

}
