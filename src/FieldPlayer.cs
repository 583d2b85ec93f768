/*
 * Holds one field player's stats and works out the per-position bonus that each stat gets in the
 * current formation slot. Positioning is the main path: it maps formation and slot to a position
 * bonus id, PositionBonusMaker picks a role and computes each stat bonus, flat captain, star,
 * super-sub and nationality points are added, then the totals and XOR-masked copies of every bonus
 * are stored. Static tuning constants are loaded in Awake and again on demand in
 * GetBonusTotalPoint. InitCoachSys sets the shared bonus flags, and checkNationalityBonus sets the
 * shared nationality points, which must happen before bonuses are added for those points to count.
 * The static GetBonusTotalPoint family computes the same totals from OwnedFootballerData and
 * TeamData without scene objects, and the Checksum methods compare live values with their masked
 * copies.
 */
using UnityEngine;

//-------------------------------------------------------------------------
// This class represents an instance of a field player.
// It is used for both players on the user and opponent
// sides. It is also used to represent all availiable
// (ie, not in use) players.
//-------------------------------------------------------------------------
public class FieldPlayer : Player {



	/// <summary>
	/// Used with positionID in Formation.GetPositionBonusId and Formation.GetPositionType to pick
	/// the bonus row and the position category.
	/// </summary>
	public int formationID; // the id (1-9) of the current formation being used

	/// <summary>
	/// Positioning sets this to the nine base stats plus their nine bonuses; Tactics is not part of
	/// it.
	/// </summary>
	public int Total; // sum of all parameters
	/// <summary>
	/// getPlayerPower and Positioning both set this to the nine base stats without bonuses; Tactics
	/// is left out.
	/// </summary>
	public int PlayerPower; // sum of shot power, header, speed, toughness
    
	/// <summary>
	/// Sum of the nine bonus fields after Positioning. It is set to 0 when the player is off the
	/// pitch (slot id above 9).
	/// </summary>
	public int bonusTotal;
	/// <summary>
	/// Hundreds part of the position bonus id, set in Positioning; for a bonus id of 305 it becomes
	/// 3.
	/// </summary>
	public int bonusTypeRate;
	//-----------------------------------------------------------------------
    // 各能力パラメーター
    //-----------------------------------------------------------------------
    public int ShotPower;	// Power
	public int ShotBonus;
	public int Header;
	public int HeaderBonus;
	public int Agility;
	public int AgilityBonus;
	public int Assist;
	public int AssistBonus;
	public int Control;
	public int ControlBonus;
	public int Defense;
	public int DefenseBonus;
	public int Speed;
	public int SpeedBonus;
	public int Toughness;
	public int ToughnessBonus;
	public int Stamina;
	public int StaminaBonus;
	/// <summary>
	/// Tactics has no bonus of its own. It is the tactics input that scales every other bonus in
	/// GetBonusPoint and GetDefenseLineBonus, and GetTotal counts it.
	/// </summary>
	public int Tactics;

	/// <summary>
	/// Base multiplier of the tactical bonus formula. Set it through bonusRate so that
	/// bonusRateOriginal stays in step for BonusConstantChecksum.
	/// </summary>
	[XorObfus(XorKey.Bonus)]
	public static float _bonusRate;
	[XorObfus(typeof(FieldPlayer))]
	public static int bonusRateOriginal;
	/// <summary>
	/// Added to every positive rate in the static GetBonusPoint. Within this class it is only
	/// assigned in GetBonusTotalPoint, and only when the constant exists in the match data.
	/// </summary>
	public static float formationCoefficient;

	/// <summary>
	/// Cap ratio: no single tactical bonus may exceed (int)(parameter * threshold).
	/// </summary>
	[XorObfus(XorKey.Bonus)]
	public static float _threshold;
	[XorObfus(typeof(FieldPlayer))]
	public static int thresholdOriginal;

	/// <summary>
	/// Divisor applied to the keeper's defense share in both GetDefenseLineBonus overloads.
	/// </summary>
	[XorObfus(XorKey.Bonus)]
	public static float _gkBonusFactor;
	[XorObfus(typeof(FieldPlayer))]
	public static int gkBonusFactorOriginal;

	/// <summary>
	/// Divisor in the third factor of the tactical formula, (1 + x / tacticalBonusDenomi).
	/// </summary>
	[XorObfus(XorKey.Bonus)]
	public static float _tacticalBonusDenomi;
	[XorObfus(typeof(FieldPlayer))]
	public static int tacticalBonusDenomiOriginal;

	/// <summary>
	/// Flat nationality points chosen by checkNationalityBonus. They are shared by all instances,
	/// so the last call decides what every player gets next.
	/// </summary>
	[XorObfus(XorKey.Bonus)]
	public static int _nationalityBonus;
	[XorObfus(typeof(FieldPlayer))]
	public static int nationalityBonusOriginal;

	/// <summary>
	/// Nationality that the shared nationality points apply to. It stays -1 until
	/// checkNationalityBonus first finds a positive bonus, and it is not reset when the bonus later
	/// drops to 0.
	/// </summary>
	public static int _nationalityBonusID = -1;

	/// <summary>
	/// The four flags are shared by all instances and set by InitCoachSys from match type and game
	/// constants.
	/// </summary>
	public static bool isUseNationalityBonus;
	public static bool isUseCaptainBonus;
	public static bool isUseStarPlayerBonus;
	public static bool isUseSuperSubBonus;

	public int[] Parameters = new int[14];
	/// <summary>
	/// Holds the masked copies of the nine bonuses, reached through the *BonusOriginal properties
	/// below.
	/// </summary>
	public BonusOriginal bonusOriginal = new BonusOriginal();
	
	[PreProcessBuild]
	[XorObfus(XorKey.Bonus, typeof(FieldPlayer))]
	public class BonusOriginal {
		public int ShotBonusOriginal;
		public int HeaderBonusOriginal;
		public int AgilityBonusOriginal;
		public int AssistBonusOriginal;
		public int ControlBonusOriginal;
		public int DefenseBonusOriginal;
		public int SpeedBonusOriginal;
		public int ToughnessBonusOriginal;
		public int StaminaBonusOriginal;
	}

	[XorObfus(XorKey.Bonus)]
	public int ShotBonusOriginal {
		get { return bonusOriginal.ShotBonusOriginal; }
		set { bonusOriginal.ShotBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int HeaderBonusOriginal {
		get { return bonusOriginal.HeaderBonusOriginal; }
		set { bonusOriginal.HeaderBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int AgilityBonusOriginal {
		get { return bonusOriginal.AgilityBonusOriginal; }
		set { bonusOriginal.AgilityBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int AssistBonusOriginal {
		get { return bonusOriginal.AssistBonusOriginal; }
		set { bonusOriginal.AssistBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int ControlBonusOriginal {
		get { return bonusOriginal.ControlBonusOriginal; }
		set { bonusOriginal.ControlBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int DefenseBonusOriginal {
		get { return bonusOriginal.DefenseBonusOriginal; }
		set { bonusOriginal.DefenseBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int SpeedBonusOriginal {
		get { return bonusOriginal.SpeedBonusOriginal; }
		set { bonusOriginal.SpeedBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int ToughnessBonusOriginal {
		get { return bonusOriginal.ToughnessBonusOriginal; }
		set { bonusOriginal.ToughnessBonusOriginal = value; }
	}

	[XorObfus(XorKey.Bonus)]
	public int StaminaBonusOriginal {
		get { return bonusOriginal.StaminaBonusOriginal; }
		set { bonusOriginal.StaminaBonusOriginal = value; }
	}

	/// <summary>
	/// The setter also stores the float's raw bits, read as an int, XOR the type's hash code.
	/// Assigning _bonusRate directly skips that copy and makes BonusConstantChecksum fail.
	/// </summary>
	public static float bonusRate {
		get { return _bonusRate; }
        set
        {
            _bonusRate = value;
            bonusRateOriginal = System.BitConverter.ToInt32(System.BitConverter.GetBytes(_bonusRate), 0) ^ typeof(FieldPlayer).GetHashCode();
        }
	}

	/// <summary>
	/// Same pattern as bonusRate: write through the property so thresholdOriginal matches.
	/// </summary>
	public static float threshold {
		get { return _threshold; }
        set
        {
            _threshold = value;
            thresholdOriginal = System.BitConverter.ToInt32(System.BitConverter.GetBytes(_threshold), 0) ^ typeof(FieldPlayer).GetHashCode();
        }
	}
	
	/// <summary>
	/// Same pattern as bonusRate, keeping gkBonusFactorOriginal in step.
	/// </summary>
	public static float gkBonusFactor {
		get { return _gkBonusFactor; }
        set
        {
            _gkBonusFactor = value;
            gkBonusFactorOriginal = System.BitConverter.ToInt32(System.BitConverter.GetBytes(_gkBonusFactor), 0) ^ typeof(FieldPlayer).GetHashCode();
        }
	}

	/// <summary>
	/// Same pattern as bonusRate, keeping tacticalBonusDenomiOriginal in step.
	/// </summary>
	public static float tacticalBonusDenomi {
		get { return _tacticalBonusDenomi; }
        set
        {
            _tacticalBonusDenomi = value;
            tacticalBonusDenomiOriginal = System.BitConverter.ToInt32(System.BitConverter.GetBytes(_tacticalBonusDenomi), 0) ^ typeof(FieldPlayer).GetHashCode();
        }
	}

	/// <summary>
	/// Integer variant: the copy is the value XOR the type hash code, with no bit reinterpretation.
	/// </summary>
	public static int nationalityBonus {
		get {
            return _nationalityBonus;
		}
		set {
			_nationalityBonus = value;
			nationalityBonusOriginal = _nationalityBonus ^ typeof(FieldPlayer).GetHashCode();
		}
	}


    public bool isDragged;
    /// <summary>
    /// When true, PositionBonusMaker computes the defense-line bonus from GameStateManager team
    /// data instead of this.hisTeam's keeper object.
    /// </summary>
    public bool isNoGame;

	//-----------------------------------------------------------------------
    // 共通ステータス
    //-----------------------------------------------------------------------
    [XorObfus(XorKey.Common)]
    private int[] _commonAbilities;
    /// <summary>
    /// The setter copies the incoming array and masks each element with _xor; the getter returns
    /// the masked array, so readers must _xor each element again, as Checksum does.
    /// </summary>
    public int[] commonAbilities
    {
        get { return _commonAbilities; }
        set 
        { 
            _commonAbilities = new int[value.Length]; 
            for(int i = 0; i < value.Length; i++)
            {
                _commonAbilities[i] = _xor(value[i]);
            }
        }
    }


	//-----------------------------------------------------------------------
    // 専用ステータス
    //-----------------------------------------------------------------------
    [XorObfus(XorKey.Owned)]
    public int[] _ownedAbilities;
    /// <summary>
    /// Same masking as commonAbilities. The backing field is public, so values written there
    /// directly are taken as already masked.
    /// </summary>
    public int[] ownedAbilities
    {
        get { return _ownedAbilities; }
        set
        {
            _ownedAbilities = new int[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                _ownedAbilities[i] = _xor(value[i]);
            }
        }
    }
    

	/// <summary>
	/// Splits a position bonus id into type (remainder) and rate (quotient): 305 gives type 5 and
	/// rate 3.
	/// </summary>
	static int bonusTypeRateDivider = 100;

    /// <summary>
    /// Cached only for the path of InitCoachSys taken when no TheGame object exists.
    /// </summary>
    static TeamManager _teamManager = null;

	// Use this for initialization
	void Awake() {
		base.Awake();
		// Every FieldPlayer that wakes reloads these shared constants through the property
		// setters, so each masked copy matches its value.
		bonusRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue;
        threshold = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_TACTICAL_BONUS_RATE").floatValue;
		gkBonusFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GK_DEFENSE_BONUS_DENOMI").floatValue;
		tacticalBonusDenomi = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_DENOMI").floatValue;
	}
	
	void Start() {
		// Runs on each instance's Start, so the shared flags are re-read whenever a player object
		// starts.
		InitCoachSys();
	}
	
	/// <summary>
	/// Decides which flat bonus systems apply for this match by reading game constants, and writes
	/// the four shared isUse flags.
	/// </summary>
	public static void InitCoachSys() {
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
		bool isNeedCoachSys = false;
		bool isNeedPartnerSys = false;
		// With a TheGame object, the match type picks a pair of constant keys; a match type not
		// listed leaves both systems off.
		if ( game ) {
			switch( game.matchType ) {
			case TheGame.MatchType.OfficialLeague:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_LEAGUE").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_LEAGUE").intValue > 0;
				break;
			case TheGame.MatchType.FriendlyMatch:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_FRIENDLY").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_FRIENDLY").intValue > 0;
				break;
			case TheGame.MatchType.TrainingMatch:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_TRAINING").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_TRAINING").intValue > 0;
				break;
			case TheGame.MatchType.RepresentationGame:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_CUP").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_CUP").intValue > 0;
				break;
			case TheGame.MatchType.NightRepresentationGame:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_NIGHT_CUP").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_NIGHT_CUP").intValue > 0;
				break;
			case TheGame.MatchType.LegendMission:
				isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0;
				isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_LEGEND").intValue > 0;
				break;
			}
	        Debug.Log("<color=yellow> game.matchType=" + game.matchType + " isUseCoachSys=" + isNeedCoachSys + "</color>");
		}
		else {
			// デバッグシーン用
			isNeedCoachSys = true;
			isNeedPartnerSys = true;
            // No TheGame: both systems start on, then TeamManager flags may replace them.
            // teamLegend is checked after teamSignUp, so it wins when both are set.
            if (_teamManager == null)
            { 
                _teamManager = GameObject.FindObjectOfType(typeof(TeamManager)) as TeamManager;
                Debug.LogWarning("<color=red>[FieldPlayer]try to find TeamManager.</color>");
            }
            if (_teamManager != null)
            {
                if (_teamManager.teamSignUp)
                {
                    isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_CUP").intValue > 0;
                    isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_CUP").intValue > 0;
                }

                if (_teamManager.teamLegend)
                {
                    isNeedCoachSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_COACH_SYS_IN_LEGEND").intValue > 0;
                    isNeedPartnerSys = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_PARTNER_SYS_IN_LEGEND").intValue > 0;
                }
            }
		}
        Debug.Log("<color=red>[FieldPlayer]isUseCoachSys: " + isNeedCoachSys + ", isUsePartnerSys: " +
            isNeedPartnerSys + "</color>");
		// Captain, star and super-sub each need both the coach system and their own enable
		// constant.
		if( isNeedCoachSys ) {
			isUseCaptainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_CAPTAIN_SYS").intValue > 0 ? true : false;
			isUseStarPlayerBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_STAR_PLAYER_SYS").intValue > 0 ? true : false;
			isUseSuperSubBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_SUPER_SUB_SYS").intValue > 0 ? true : false;
		}
		else {
			isUseCaptainBonus = false;
			isUseStarPlayerBonus = false;
			isUseSuperSubBonus = false;
		}
		// The partner system maps directly onto the nationality flag.
		if(isNeedPartnerSys ) {
			isUseNationalityBonus = true;
		}
		else {
			isUseNationalityBonus = false;
		}
		// 強制ON判定
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId("FORCE_ENABLE_PARTNER_SYS") 
		 && DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("FORCE_ENABLE_PARTNER_SYS").intValue > 0) {
			// ContainsId is checked first, so a missing FORCE key never reaches Get and cannot
			// switch the nationality bonus off once it is on.
			isUseNationalityBonus = true;
		}
	}
	

    //-----------------------------------------------------------------------
    // Updates players uniform number.
	//-----------------------------------------------------------------------

    [ContextMenu("UpdateUniformNumber")]
    public void UpdateUniformNumber(int i)
    {
        //-------------------------------------------------------------------
        // set uniform number
        //-------------------------------------------------------------------
        var userData = GameStateManager.UserData.Value;
        // The team's number style id becomes the last part of the texture name.
        int backgroundNo = userData.field_uniform.number_id;
        // Slot index is shifted by 2 before picking a texture: i = 7 becomes 9 and loads
        // "number_09_0" + backgroundNo; i = 8 becomes 10 and loads "number_10_0" + backgroundNo.
        i = i + 2;
        SkinnedMeshRenderer[] meshes = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer mesh in meshes)
        {
            // The captain band mesh keeps its own material and is not given a number texture.
            if (mesh.transform.name == "captainBand")
            {
                continue;
            }

            int len = mesh.materials.Length;
            Material targetMaterial = null;
            // Picks the number material: the last one when a mesh has 6 or fewer materials,
            // otherwise index 6. With 3 materials index 2 is used; with 8, index 6.
            if (6 >= len)
            {
                targetMaterial = mesh.materials[len - 1];
            }
            else
            {
                targetMaterial = mesh.materials[6];
            }
            string resPath;
            if (10 > i)
            {
                resPath = "Character/Textures/Number/number_0" + i + "_0" + backgroundNo;
            }
            else
            {
                resPath = "Character/Textures/Number/number_" + i + "_0" + backgroundNo;
            }
            
            Texture texture = Resources.Load(resPath) as Texture;
            
            targetMaterial.mainTexture = texture;
        }
    }

	//-----------------------------------------------------------------------
	// Called to drop players into the formations slots and then
	// move the displayed player to the appropriate position
	// for its Position ID.
	//-----------------------------------------------------------------------
	public void DropIntoThePosition(FieldPlayer player, Vector3 lastPos, Team userTeam) {
		// The captain category is updated first, while both players still hold their old slots.
		userTeam.setCaptainCategory(this, player);
		Debug.Log("<color=cyan> captainPositionCategory=" + userTeam.captainPositionCategory + " in DropIntoThePosition</color>");

		TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;

		// put the new player in the right spot
		int i = this.positionID;
		// Slot ranges: ids below INDEX_START_BENCH are pitch slots, ids below INDEX_START_RESERVER
		// are bench slots. Reserve ids write nothing into the team arrays here.
		if (i < PlayerPositionLabel.INDEX_START_BENCH) {
			userTeam.fieldPlayers[i] = player.gameObject;
			if (teamManager != null)
			{
				teamManager.fieldPlayersLabel[i].text = player.gameObject.name;
				teamManager.fieldPlayerIcons[i].SetIcon(player.positionCategory);
			}
		} else if (i < PlayerPositionLabel.INDEX_START_RESERVER) {
			userTeam.subPlayers[i - PlayerPositionLabel.INDEX_START_BENCH] = player.gameObject;
			if (teamManager != null)
			{
				teamManager.subMembersLabel[i - PlayerPositionLabel.INDEX_START_BENCH].text = player.gameObject.name;
				teamManager.subMembersIcons[i - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
			}
		}

		// put the displaced player in the spot of the new player
		if (player.positionID < PlayerPositionLabel.INDEX_START_BENCH) {
			// Mirror of the block above for the other player, writing this player into the slot
			// the dragged-onto player held.
			userTeam.fieldPlayers[player.positionID] = this.gameObject;
			if (teamManager != null)
			{
				teamManager.fieldPlayersLabel[player.positionID].text = this.gameObject.name;
				teamManager.fieldPlayerIcons[player.positionID].SetIcon(this.positionCategory);
			}
		} else if (player.positionID < PlayerPositionLabel.INDEX_START_RESERVER) {
			userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
			if (teamManager != null)
			{
				teamManager.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
				teamManager.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.positionCategory);
			}
		}

		// Team arrays are saved before the positionID fields and transforms are swapped.
		userTeam.SaveUserTeamData();
		
		// set the players positionID
		this.positionID = player.positionID;
		// i still holds this player's old id, which completes the swap.
		player.positionID = i;
		
		Debug.Log(this.positionID + " / " + player.positionID);
		
		// Starting list indexes are swapped along with the slots.
		int tempStartingList = this.startingListIndex;
		this.startingListIndex = player.startingListIndex;
		player.startingListIndex = tempStartingList;

		// This player takes the other's spot on screen, and the other goes to lastPos, where this
		// one was dragged from.
		this.transform.position = player.gameObject.transform.position;
		player.gameObject.transform.position = lastPos;

		// ---------------------------------------------------------------------------------
		// ■チームに登録されているキャプテン(司令官)が、ポジション変更で位置が変わった場合の処理
		// ポジションを入れ替えたときに元いた位置の選手がキャプテンでない限り、
		// ポジションを変わった選手がキャプテンならば、キャプテンのポジションカテゴリを更新する
		// ---------------------------------------------------------------------------------
		if (NumberInTheClub == hisTeam.captainPlayerID)
		{
			// After the swap, if this player is the captain, the captain category follows the new
			// slot. Moving to the bench or reserves clears the captain entirely.
			if (positionID <= 9 && positionID >= 0)
			{
				hisTeam.captainPositionCategory = Formation.GetPositionType(formationID, positionID);
			}
			else
			{
				hisTeam.captainPositionCategory = Player.category.None;
				hisTeam.captainPlayerID = null;
			}
		}
		else if (player.NumberInTheClub == hisTeam.captainPlayerID)
		{
			// Same update when the other player is the captain, using that player's own
			// formationID.
			if (player.positionID <= 9)
			{
				hisTeam.captainPositionCategory = Formation.GetPositionType(player.formationID, player.positionID);
			}
			else
			{
				hisTeam.captainPositionCategory = Player.category.None;
				hisTeam.captainPlayerID = null;
			}
		}
		
		// Shared nationality points are recomputed from the team's largest nationality group
		// before any bonus is rebuilt.
		checkNationalityBonus(hisTeam.GetMaxNationalityNum().num, hisTeam.GetMaxNationalityNum().nationarityID);
		
		// For the player team, every field player is re-positioned, since captain and nationality
		// changes can alter everyone's bonuses.
		if (teamManager != null && hisTeam == teamManager.playerTeam)
		{
			foreach (GameObject fieldGo in hisTeam.fieldPlayers)
			{
				FieldPlayer fieldFp = fieldGo.GetComponent<FieldPlayer>();
				fieldFp.Positioning(fieldFp.positionID, true, false);
			}
		}

		if (teamManager != null)
		{
			// Team total is refreshed once more here, then the two swapped players are positioned
			// again below.
			teamManager.UpdateTheTotal(hisTeam);
		}
		// The no-argument overload uses the current slot with update on and _isSendMe false.
		this.Positioning();
		player.Positioning();
		
		// succefully moved the player on the formation
		// cancel the selection of both players
		this.NotSelected();
	}

	public static int getBonusType(int positionId) {
		// Remainder of the id by 100, e.g. 412 gives bonus type 12.
		return positionId % bonusTypeRateDivider;
	}
	
	public static int getBonusTypeRate(int positionId) {
		// Integer quotient of the id by 100, e.g. 412 gives rate 4.
		return positionId / bonusTypeRateDivider;
	}
	
	/// <summary>
	/// Swaps this field player, who must be on the bench or in reserve, with a bench goalkeeper,
	/// updating team arrays, labels, save data, slot ids, list indexes and positions.
	/// </summary>
	public void ChangeKeeperOnTheBench(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
	{
		Debug.Log("<color=cyan># ChangeKeeperOnTheBench #</color>");
		
		TeamManager teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;

		// put the new player in the right spot
		int i = this.positionID;
		// Ids below INDEX_START_RESERVER are taken as bench slots, so this player's id must be at
		// least INDEX_START_BENCH for the index to be valid.
		if (i < PlayerPositionLabel.INDEX_START_RESERVER) {
			userTeam.subPlayers[i - PlayerPositionLabel.INDEX_START_BENCH] = keeper.gameObject;
			if (teamManager != null)
			{
				teamManager.subMembersLabel[i - PlayerPositionLabel.INDEX_START_BENCH].text = keeper.gameObject.name;
				// The keeper's icon is passed directly instead of a positionCategory.
				teamManager.subMembersIcons[i - PlayerPositionLabel.INDEX_START_BENCH].SetIcon((int)Player.category.GK);
			}
		} else {
			// A keeper sent to the reserves has its avatar cleared.
			userTeam.reserves[i - PlayerPositionLabel.INDEX_START_RESERVER] = keeper.gameObject;

			PlayerAvatar.AvatarController avatar = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
			if (avatar != null) {
				avatar.CleanAvatar();
			}
		}

		// put the displaced player in the spot of the new player
		userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
		// The keeper's old id is taken as a bench id, so this player always lands on the bench.
		if (teamManager != null)
		{
			teamManager.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
			teamManager.subMembersIcons[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.positionCategory);
		}
		
		// As in DropIntoThePosition, the save happens before the id fields are swapped.
		userTeam.SaveUserTeamData();
		
		// set the players positionID
		this.positionID = keeper.positionID;
		keeper.positionID = i;

		int tempStartingList = this.startingListIndex;
		this.startingListIndex = keeper.startingListIndex;
		keeper.startingListIndex = tempStartingList;

		this.transform.position = keeper.gameObject.transform.position;
		keeper.gameObject.transform.position = lastPos;

		// Unlike DropIntoThePosition, the selection is cleared before re-positioning, and only
		// this player is re-positioned.
		this.NotSelected();
		
		this.Positioning();
	}
    
    /// <summary>
    /// Nine base stats with no bonuses and no Tactics; Positioning stores this in PlayerPower.
    /// </summary>
    public int getPlayerPower()
    {
        return ShotPower + Header + Agility + Assist + Control + Defense + Speed + Stamina + Toughness;
    }

    public void Positioning(){
        Positioning(positionID, true, false);
    }

	public void Positioning(int _id, bool _update){
		// Passes null for _isSendMe, which GetMaxNationalityNum in Positioning treats like true by
		// passing this player.
		Positioning(_id, _update, null, null);
	}

	public void Positioning(int _id, bool _update, bool? _isSendMe){
		Positioning(_id, _update, _isSendMe, null);
	}

	/// <summary>
	/// ポジションごとのボーナスをセットする
	/// </summary>
	/// <param name="_id">ポジショニング基準の選手ID、選手入れ替え用</param>
	/// <param name="_update">チーム総合力更新するかしないか</param>
	/// <param name="_isSendMe">単独ボーナスの時の実行タイミング</param>
	/// <param name="isHalf">スーパーサブ用の計算タイミング</param>
	public void Positioning(int _id, bool _update, bool? _isSendMe, bool? isHalf)
	{
		// Looked up lazily, only when a refresh is needed.
		TeamManager teamManager = null;
		
		// Slot ids above 9 are off the pitch. All bonuses are zeroed, through Reset_Bonus so that
		// the masked copies follow, the totals are computed from base stats, and the method
		// returns before any captain or nationality work.
		if (_id > 9)
		{
			Reset_Bonus();
			this.Total = this.ShotPower + this.ShotBonus
				+ this.Header + this.HeaderBonus
				+ this.Agility + this.AgilityBonus
				+ this.Assist + this.AssistBonus
				+ this.Control + this.ControlBonus
				+ this.Defense + this.DefenseBonus
				+ this.Speed + this.SpeedBonus
				+ this.Stamina + this.StaminaBonus
				+ this.Toughness + this.ToughnessBonus;
				
			this.PlayerPower = getPlayerPower();
            this.bonusTotal = 0;
            if (_update)
            {
                teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
                if (teamManager != null)
                {
                    teamManager.UpdateTheTotal(hisTeam);
                }
            }
			return;
        }


		// Only updating calls refresh the shirt number texture for the new slot.
		if (_update)
		{
			UpdateUniformNumber(_id);
			
			if (teamManager == null)
			{
				teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			}
		}
        // The formation and slot map to a bonus id; for example, 305 means type 5 at rate 3.
        int bonusIdnt = Formation.GetPositionBonusId(this.formationID, _id);

		int bonusType = getBonusType(bonusIdnt);
		bonusTypeRate = getBonusTypeRate(bonusIdnt);

		Debug.Log(this.formationID + " bonusType" + bonusType);
        Debug.Log("position_id : " + _id);
        // Only pbd.position_id is used by PositionBonusMaker, which redoes the type split and role
        // choice.
        PositionBonusData pbd = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(bonusIdnt);

        bonusType %= 13;
        PositionBonusMaker(pbd);

		int captainBonus = 0;
		int starPlayerBonus = 0;
		int superSubBonus = 0;
		
		// Captain and star ids come from hisTeam when there is one. Without a team they come from
		// GameStateManager team data, and the captain's category is found by scanning field slots,
		// falling back to GK when the captain is the keeper.
		long? uFootIdCap = null;
		long? uFootIdStar = null;
		Player.category playerCategory = Player.category.None;
		
		if (hisTeam != null) {
			uFootIdStar = hisTeam.starPlayerID;
		}
		else {
			TeamData teamData = GameStateManager.TeamData.Value;
			uFootIdCap = teamData.captain_user_footballer_id;
			uFootIdStar = teamData.star_player_user_footballer_id;
			
			for (int i = 0; i < teamData.fieldPlayers.Length; i++) {
				if (teamData.fieldPlayers[i] == uFootIdCap) {
					playerCategory = Formation.GetPositionType(formationID, i);
					break;
				}
			}
			// detect the goalkeeper
			if (playerCategory == Player.category.None) {
				if (teamData.goalKeeper == uFootIdCap) {
					playerCategory = Player.category.GK;
				}
			}
		}

		// Full captain, super-sub and nationality evaluation happens only on updating calls or
		// when _isSendMe is true; other calls use the simplified else branch.
		if (_update || _isSendMe == true) {
			//●チーム登録がない場合は、選手ステータス上げの全体表示を独自に更新
			if (hisTeam == null) {
				// A TeamManager found only for this refresh is dropped again, so the
				// UpdateTheTotal call at the end does not run twice on a non-updating call.
				bool prevTeamManagerNotNull = (teamManager != null);
				if (teamManager == null) {
					teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
				}
				if (teamManager != null) {
					teamManager.UpdateTheTotal(hisTeam);
				}
				if (!prevTeamManagerNotNull) {
					teamManager = null;
				}
			}
		
		
			// Captain rules with a team: the captain gets the bonus when a captain category is
			// set; on a _isSendMe call the slot _id in the captain's category qualifies, checking
			// this player's current slot too when isChangerCaptian is true; otherwise this
			// player's current slot in the captain's category qualifies.
			if (hisTeam != null)	// チーム登録がある
			{
				if (this.NumberInTheClub == hisTeam.captainPlayerID)	// 司令官一覧に登録されているIDの選手である
				{
					if (hisTeam.captainPositionCategory != Player.category.None)
					{
						captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
					}
				}
				else if (_isSendMe == true && _id <= 9 && Formation.GetPositionType(formationID, _id) == hisTeam.captainPositionCategory)
				{
					if (hisTeam.isChangerCaptian(_id))
					{
						//司令官交代した場合の司令官の位置交代
						if (positionID <= 9 && Formation.GetPositionType(formationID, positionID) == hisTeam.captainPositionCategory)
						{
							captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
						}
					}
					else
					{
						//司令官交代しない場合の司令官→その他のポジション
						captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
					}
				}
				else if (_isSendMe != true && this.positionID <= 9 && Formation.GetPositionType(formationID, positionID) == hisTeam.captainPositionCategory)	//移動先の選手の場合
				{
					captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
				}
				else
				{
					// do nothing
				}
			}
			else if (Formation.GetPositionType(formationID, positionID) == playerCategory && playerCategory != Player.category.None)	// チーム登録がない
			{
				// Without a team, every player whose slot category equals the captain's category
				// from TeamData gets the captain bonus, not just the captain.
				captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
			}

            // First super-sub check: points are given only when the caller passes isHalf true.
            if (hisTeam != null && isUseSuperSubBonus && hisTeam.isSuperSubList(this.NumberInTheClub))
			{
                Debug.Log("<color=lime>* superSub = " + this.name + " " + isHalf + " *</color>");
		    	if (isHalf == true)
				{
					superSubBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPER_SUB_SYS_BONUS_POINTS").intValue; 
				}
			}

            if (hisTeam != null)
            {
                // The team's largest nationality group is recounted for slot _id, passing this
                // player unless _isSendMe is false. This rewrites the shared nationality points
                // for every instance.
                Team.MaxNationality maxNationality = hisTeam.GetMaxNationalityNum(_id, _isSendMe == true || _isSendMe == null ? this : null);
                checkNationalityBonus(maxNationality.num, maxNationality.nationarityID);
            }

		}
		else
		{
			// This branch reads hisTeam without a null check, so calls with _update false and
			// _isSendMe not true expect the player to have a team.
			if( _id <= 9 && Formation.GetPositionType( formationID, _id ) == hisTeam.captainPositionCategory ) { //簡素化　スーパーサブボーナス未対応
				captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue; 
			}
			Debug.Log("<color=yellow>else CaptainSys/ name=" + name + " _id=" + _id + " captainBonus=" + captainBonus + "</color>");
		}
		
		// The star bonus depends only on matching the star id and is checked on every branch.
		if (NumberInTheClub == uFootIdStar)
		{
			starPlayerBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
		}
		//----------------------------------
		// ●スーパーサブボーナス更新
		//----------------------------------
        if (hisTeam != null && hisTeam.isSuperSubList(this.NumberInTheClub))
        {
            // Second super-sub check uses TeamManager.isHalf. It needs a TeamManager found earlier
            // in this call, so non-updating calls without one get nothing here.
            Debug.Log("<color=cyan>* superSub = " + this.name + " this.posID" + this.positionID + " changeID" + _id + "*</color>");

            if (teamManager != null && teamManager.isHalf)
            {
                superSubBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("SUPER_SUB_SYS_BONUS_POINTS").intValue;
            }
        }
		// Each flat bonus is counted only if its system flag is on. With a team, the captain bonus
		// also needs a set captain category.
		int totalCoachSysBonus = 0;
		if( isUseCaptainBonus ) {
			if( hisTeam == null || hisTeam.captainPositionCategory != Player.category.None ) {
				totalCoachSysBonus += captainBonus;
			}
		}
		if( isUseStarPlayerBonus ) {
			totalCoachSysBonus += starPlayerBonus;
		}
		if( isUseSuperSubBonus ) {
			totalCoachSysBonus += superSubBonus;
		}
		// nationalityID is this player's own nationality, compared against the shared bonus
		// nationality inside the call.
		AddToCoachSysAndNationalityBonus(totalCoachSysBonus, nationalityID);

		// Totals are computed after the flat points are added, so Total and bonusTotal include
		// them.
		this.Total = this.ShotPower + this.ShotBonus
			+ this.Header + this.HeaderBonus
			+ this.Agility + this.AgilityBonus
			+ this.Assist + this.AssistBonus
			+ this.Control + this.ControlBonus
			+ this.Defense + this.DefenseBonus
			+ this.Speed + this.SpeedBonus
			+ this.Stamina + this.StaminaBonus
			+ this.Toughness + this.ToughnessBonus;
		
		this.PlayerPower = this.ShotPower
			+ this.Header
			+ this.Agility
			+ this.Assist
			+ this.Control
			+ this.Defense
			+ this.Speed
			+ this.Stamina
			+ this.Toughness;
        this.bonusTotal = 
			this.ShotBonus
			+ this.HeaderBonus
			+ this.AgilityBonus
			+ this.AssistBonus
			+ this.ControlBonus
			+ this.DefenseBonus
			+ this.SpeedBonus
			+ this.ToughnessBonus
			+ this.StaminaBonus
			;
		// Team totals are refreshed only on updating calls that found a TeamManager.
		if(_update && teamManager != null) {
			teamManager.UpdateTheTotal(hisTeam);
		}

		// ボーナス操作対策
		ShotBonusOriginal = ShotBonus ^ this.GetInstanceID();
		// Masked copies must be written after the last change to any bonus; a later change without
		// this step makes BonusChecksum fail.
		HeaderBonusOriginal = HeaderBonus ^ this.GetInstanceID();
		AgilityBonusOriginal = AgilityBonus ^ this.GetInstanceID();
		AssistBonusOriginal = AssistBonus ^ this.GetInstanceID();
		ControlBonusOriginal = ControlBonus ^ this.GetInstanceID();
		DefenseBonusOriginal = DefenseBonus ^ this.GetInstanceID();
		SpeedBonusOriginal = SpeedBonus ^ this.GetInstanceID();
		ToughnessBonusOriginal = ToughnessBonus ^ this.GetInstanceID();
		StaminaBonusOriginal = StaminaBonus ^ this.GetInstanceID();
	}
	
	/// <summary>
	/// Chooses the role row for the slot and fills every stat bonus from it. Type 4 becomes 4 or
	/// 12, type 5 becomes 5 or 11, type 6 becomes 6 or 11, and type 10 becomes 8 or 10, keeping the
	/// rate: bonus id 204 with a PlaceKicker result becomes 212.
	/// </summary>
	void PositionBonusMaker(PositionBonusData pbd)
	{
		int position_id = pbd.position_id;
        
		int bonusType = getBonusType(position_id);
		int bonusTypeRate = getBonusTypeRate(position_id);
        
		switch (bonusType)
		{
			case 4:
				SideHalfType sideHalfType = SelectSideHalfType();
				
				if (sideHalfType == SideHalfType.SideHalf)
				{
					bonusType = 4;
				}
				else if (sideHalfType == SideHalfType.PlaceKicker)
				{
					bonusType = 12;
				}
				break;
			case 5:
				SideAttackingMidFielderType sideAttackerType = SelectSideAttackingMidfielderType();
				
				if (sideAttackerType == SideAttackingMidFielderType.SideAttacker)
				{
					bonusType = 5;
				}
				else if (sideAttackerType == SideAttackingMidFielderType.ShadowStriker)
				{
					bonusType = 11;
				}
				break;
			case 6:
				CenterAttackingMidFielderType centerAttackerType = SelectCenterAttackingMidfielderType();
				
				if (centerAttackerType == CenterAttackingMidFielderType.PlayMaker)
				{
					bonusType = 6;
				}
				else if (centerAttackerType == CenterAttackingMidFielderType.ShadowStriker)
				{
					bonusType = 11;
				}
				break;
			case 10:
				OneTopType oneTopType = SelectOneTopType();
				
				if (oneTopType == OneTopType.CenterForward)
				{
					bonusType = 8;
				}
				else if (oneTopType == OneTopType.Striker)
				{
					bonusType = 10;
				}
				break;
			default:
				break;
		}

		// The resolved role id is rebuilt from the new type and the original rate.
		int roleBonusId = bonusType + bonusTypeRate * bonusTypeRateDivider;
		// Types 0 and 1 use the defense-line formula for Defense; all other types use the plain
		// formula.
		int backBonusType = getBonusType(roleBonusId);
        PositionBonusData tpbd = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(roleBonusId);

        // Each bonus reads its own column from the role row. Note that Agility reads the finish
        // column and ShotPower the kick column.
        this.HeaderBonus = GetBonusPoint(this.Header, tpbd.heading);
        
        this.ShotBonus = GetBonusPoint(this.ShotPower, tpbd.kick);
        
        this.SpeedBonus = GetBonusPoint(this.Speed, tpbd.speed);
		
        this.ToughnessBonus = GetBonusPoint(this.Toughness, tpbd.toughness);

        this.AssistBonus = GetBonusPoint(this.Assist, tpbd.assist);

        this.ControlBonus = GetBonusPoint(this.Control, tpbd.control);

		if (backBonusType == 0 || backBonusType == 1)
		{
			// In a match scene the keeper object on hisTeam supplies the keeper's defense;
			// otherwise team data and owned footballer data supply it.
			if (!this.isNoGame)
			{
				this.DefenseBonus = GetDefenseLineBonus(this.Defense, tpbd.defense);
			}
			else
			{
				TeamData teamData = GameStateManager.TeamData.Value;
				OwnedFootballerData gkData = null;
				// Outside a match, the keeper's defence comes from owned data matched to the
				// team's keeper ID. If none matches, there is no keeper share.
				foreach (OwnedFootballerData ofd in GameStateManager.OwnedFootballerData.Value.Values) {
					if (ofd.id == teamData.goalKeeper) {
						gkData = ofd;
						break;
					}
				}
                // The static overload takes its line count from the team's formation id rather
                // than from hisTeam roles.
                DefenseBonus = GetDefenseLineBonus(Tactics, Defense, tpbd.defense, teamData, gkData == null ? 0 : gkData.dynamicData.defense);
			}
		}
		else 
		{
			this.DefenseBonus = GetBonusPoint(this.Defense, tpbd.defense);
		}

        // Agility is scaled by the finish rate, matching the finish field in GetFootballer.
        this.AgilityBonus = GetBonusPoint(this.Agility, tpbd.finish);

        this.StaminaBonus = GetBonusPoint(this.Stamina, tpbd.stamina);

		// The player's display Name is replaced with the role description from the row.
		this.Name = tpbd.description;
	}

	/// <summary>
	/// ボーナス値初期化
	/// </summary>
	void Reset_Bonus()
	{
		// Zeroes every bonus, then stores masked copies so BonusChecksum still passes for a player
		// off the pitch.
		this.HeaderBonus = 0;
		this.ShotBonus = 0;
		this.SpeedBonus = 0;
		this.ToughnessBonus = 0;
		this.AssistBonus = 0;
		this.ControlBonus = 0;
		this.DefenseBonus = 0;
		this.AgilityBonus = 0;
		this.StaminaBonus = 0;
		// ボーナス操作対策
		ShotBonusOriginal = ShotBonus ^ this.GetInstanceID();
		// Since x ^ 0 = x, each masked copy here equals GetInstanceID().
		HeaderBonusOriginal = HeaderBonus ^ this.GetInstanceID();
		AgilityBonusOriginal = AgilityBonus ^ this.GetInstanceID();
		AssistBonusOriginal = AssistBonus ^ this.GetInstanceID();
		ControlBonusOriginal = ControlBonus ^ this.GetInstanceID();
		DefenseBonusOriginal = DefenseBonus ^ this.GetInstanceID();
		SpeedBonusOriginal = SpeedBonus ^ this.GetInstanceID();
		ToughnessBonusOriginal = ToughnessBonus ^ this.GetInstanceID();
		StaminaBonusOriginal = StaminaBonus ^ this.GetInstanceID();
	}

	/// <summary>
	/// Returns the role-resolved bonus id for a pitch slot, using the same role choice as
	/// PositionBonusMaker, or -1 for slot ids outside 0 to INDEX_START_BENCH - 1.
	/// </summary>
	public int GetPositionBonusIdnt(int _position_id)
	{
		int ret = -1;
		
		Debug.Log(this.name + " GetPositionBonusID" + _position_id);
		
		if (_position_id >= 0 && _position_id < PlayerPositionLabel.INDEX_START_BENCH)
		{
			int bonus_id = Formation.GetPositionBonusId(this.formationID, _position_id);
            
			int bonusType = getBonusType(bonus_id);
			int bonusTypeRate = getBonusTypeRate(bonus_id);
			ret = bonus_id;
            
			Debug.Log(formationID + " bonusType" + bonusType);
			
			// Only types 4, 5, 6 and 10 change; every other case keeps its type.
			switch (bonusType)
			{
				case 0:
					break;
				case 1:
					break;
				case 3:
					break;
				case 2:
					break;
				case 4:
					SideHalfType sideHalfType = SelectSideHalfType();
					
					if (sideHalfType == SideHalfType.SideHalf)
					{
						bonusType = 4;
					}
					else if (sideHalfType == SideHalfType.PlaceKicker)
					{
						bonusType = 12;
					}
					break;
				case 5:
					SideAttackingMidFielderType sideAttackerType = SelectSideAttackingMidfielderType();
					
					if (sideAttackerType == SideAttackingMidFielderType.SideAttacker)
					{
						bonusType = 5;
					}
					else if (sideAttackerType == SideAttackingMidFielderType.ShadowStriker)
					{
						bonusType = 11;
					}
					break;
				case 6:
					CenterAttackingMidFielderType centerAttackerType = SelectCenterAttackingMidfielderType();
					
					if (centerAttackerType == CenterAttackingMidFielderType.PlayMaker)
					{
						bonusType = 6;
					}
					else if (centerAttackerType == CenterAttackingMidFielderType.ShadowStriker)
					{
						bonusType = 11;
					}
					break;
				case 7:
					break;
				case 8:
					break;
				case 9:
					break;
				case 10:
					OneTopType oneTopType = SelectOneTopType();
					
					if (oneTopType == OneTopType.CenterForward)
					{
						bonusType = 8;
					}
					else if (oneTopType == OneTopType.Striker)
					{
						bonusType = 10;
					}
					break;
				case 11:
					break;
				case 12:
					break;
				default:
					break;
			}

			// For example, type 5 at rate 3 resolved to ShadowStriker returns 311.
			ret = bonusType + bonusTypeRate * bonusTypeRateDivider;
		}

		Debug.Log("return " + ret);
		
		return ret;
	}

	/// <summary>
	/// インスタンスのボーナス
	/// </summary>
	int GetBonusPoint(int parameter, float rate) {
		// Uses this player's own Tactics as the tactics input.
		return GetBonusPoint(this.Tactics, parameter, rate);
	}

	/// <summary>
	/// ボーナスポイント
	/// </summary>
	static int GetBonusPoint(OwnedFootballerData _data, int parameter, float rate) {
		// For owned data, the strategy field plays the role of Tactics.
		return GetBonusPoint(_data.dynamicData.strategy, parameter, rate);
	}

	/// <summary>
	/// Worked example with bonusRate 0.1, tacticalBonusDenomi 200, threshold 0.3,
	/// formationCoefficient 0, tactics 50, parameter 80, rate 0.5: primaryMod = 0.1 × 1.5 × 1.5 ×
	/// 1.25 = 0.28125; bonus = (int)(80 × 0.5 × 0.28125) = (int)11.25 = 11; the cap (int)(80 × 0.3)
	/// = 24 is not reached, so the result is 11.
	/// </summary>
	static int GetBonusPoint(int tactics, int parameter, float rate) {
		float primaryMod = 0.0f;
		
		// scale bonus from 10% to 60% based on the parameter total relative to the tactics parameter
		if (parameter >= tactics) {
			// When the stat is at or above tactics, only tactics drives the scaling. Below it, the
			// stat replaces tactics in the last two factors, so the smaller of the two always sets
			// them.
			primaryMod = bonusRate * (1 + tactics / 100.0f) * (1 + tactics  / 100.0f) * (1 + tactics / tacticalBonusDenomi);
		} else {
			primaryMod = bonusRate * (1 + tactics  / 100.0f) * (1 + parameter / 100.0f) * (1 + parameter / tacticalBonusDenomi);
		}

        // The coefficient is added only to positive rates, so a zero or negative rate is never
        // raised by it.
        if (rate > 0)
        {
            rate += formationCoefficient;
        }

		// The cast to int truncates toward zero, so fractions are dropped, for example 11.25
		// becomes 11.
		int bonus = (int)(parameter * rate * primaryMod);
		
		// Caps each bonus at the truncated stat × threshold.
		if (bonus > (int)(parameter * threshold)) {
			return (int)(parameter * threshold);
		} else {
			return bonus;
		}
	}

	/// <summary>
	/// DFを処理するならこっちを使うべき
	/// </summary>
	int GetDefenseLineBonus(int parameter, float rate) {
		// Without a team there is no keeper to share defense from, so the defense bonus is 0.
		if (this.hisTeam == null) {
			return 0;
		}

		// The keeper's defense is split evenly across the last-line defenders: a keeper defense of
		// 60 with 4 last-line players gives 15 each.
		GameObject goalKeeper = this.hisTeam.goalKeeper;
		GoalKeeper goalKeeperComp = goalKeeper.GetComponent<GoalKeeper>();
		
		float gkDefense = goalKeeperComp.Defense;
		
		int div = this.hisTeam.roleIndex[(int)Team.Roles.LastLine].Length;
		
		gkDefense /= div;
		
		float primaryMod = 0.0f;
		
		// スケーリング。0.1から0.6くらいの範囲で、ポジショニングと戦術で決定される
		if (parameter >= this.Tactics) {
			primaryMod = bonusRate * (1 + this.Tactics / 100.0f) * (1 + this.Tactics  / 100.0f) * (1 + this.Tactics / tacticalBonusDenomi);
		} else {
			primaryMod = bonusRate * (1 + this.Tactics  / 100.0f) * (1 + parameter / 100.0f) * (1 + parameter / tacticalBonusDenomi);
		}

		// Unlike the static GetBonusPoint, formationCoefficient is not added to the rate here.
		int bonus = (int)(parameter * rate * primaryMod);
		// Continuing the GetBonusPoint example with gkDefense 15 and gkBonusFactor 30: gkBonus =
		// (int)(80 × 0.5 × 0.28125) = 11, which is not above the tactical 11, so the sum is 22,
		// still under the cap of 24.
		int gkBonus = (int)(parameter * (gkDefense / gkBonusFactor) * primaryMod);
		
		// The keeper share is limited to the tactical bonus, so the combined bonus is at most
		// twice it before the cap.
		if (bonus < gkBonus) {
			gkBonus = bonus;
		}
		
		bonus += gkBonus;

		if (bonus > (int)(parameter * threshold)) {
			return (int)(parameter * threshold);
		} else {
			return bonus;
		}
	}

	/// <summary>
	/// DFを処理するならこっちを使うべき(static化)
	/// </summary>
	static int GetDefenseLineBonus(int tactics, int parameter, float rate, TeamData _team, int _gk_defense)
	{
		// Same formula as the instance overload, but the tactics value, formation and keeper
		// defense are passed in, so no scene objects are needed.
		float gkDefense = _gk_defense;
		// The number of last-line players comes from the formation id.
		int div = Formation.GetLastLineNum(_team.formation_id);
		gkDefense /= div;
		float primaryMod = 0.0f;
		// スケーリング。0.1から0.6くらいの範囲で、ポジショニングと戦術で決定される
		if (parameter >= tactics) {
			primaryMod = bonusRate * (1 + tactics / 100.0f) * (1 + tactics  / 100.0f) * (1 + tactics / tacticalBonusDenomi);
		} else {
			primaryMod = bonusRate * (1 + tactics  / 100.0f) * (1 + parameter / 100.0f) * (1 + parameter / tacticalBonusDenomi);
		}

		int bonus = (int)(parameter * rate * primaryMod);
		int gkBonus = (int)(parameter * (gkDefense / gkBonusFactor) * primaryMod);

		Debug.Log("<color=yellow>Tactical Bonus is " + bonus + ". GK Bonus is " + gkBonus + "</color>");
        
		if (bonus < gkBonus) {
			gkBonus = bonus;
		}
		
		bonus += gkBonus;

		if (bonus > (int)(parameter * threshold)) {
			return (int)(parameter * threshold);
		} else {
			return bonus;
		}
	}

	/// <summary>
	/// Checks the tiers from high to low and keeps the first one met. With illustrative conditions
	/// HIGH 7, MID 5, LOW 3, a count of 6 gets the MID points and a count of 2 gets 0.
	/// </summary>
	public static void checkNationalityBonus( int nationalityCount, int nationalityID ) {
		if (nationalityCount >= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_CONDITION_HIGH").intValue) {
			nationalityBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_POINT_HIGH").intValue;
		}
		else if (nationalityCount >= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_CONDITION_MID").intValue) {
			nationalityBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_POINT_MID").intValue;
		}
		else if (nationalityCount >= DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_CONDITION_LOW").intValue) {
			nationalityBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("PARTNER_SYS_BONUS_POINT_LOW").intValue;
		}
		else {
			nationalityBonus = 0;
		}
		// The nationality id changes only when points are positive; with 0 points the old id stays
		// but nothing is added.
		if( nationalityBonus > 0 ) _nationalityBonusID = nationalityID;
	}

	void AddToCoachSysAndNationalityBonus(int coachSysBonus, int nationalityID) {
		// The local nationalityBonus shadows the static property. It gets the shared points only
		// when the system is on and this player's nationality matches the bonus nationality.
		int nationalityBonus = 0;
		if( isUseNationalityBonus && nationalityID == _nationalityBonusID ) {
			nationalityBonus = FieldPlayer.nationalityBonus;
		}
		// Flat points go only to bonuses that are already positive. With 5 positive bonuses, coach
		// points 3 and nationality points 2, the total grows by 25.
		if (this.HeaderBonus > 0) { this.HeaderBonus += nationalityBonus + coachSysBonus; }
		if (this.ShotBonus > 0) { this.ShotBonus += nationalityBonus + coachSysBonus; }
		if (this.SpeedBonus > 0) { this.SpeedBonus += nationalityBonus + coachSysBonus; }
		if (this.ToughnessBonus > 0) { this.ToughnessBonus += nationalityBonus + coachSysBonus; }
		
		if (this.AssistBonus > 0) { this.AssistBonus += nationalityBonus + coachSysBonus; }
		if (this.ControlBonus > 0) { this.ControlBonus += nationalityBonus + coachSysBonus; }
		if (this.DefenseBonus > 0) { this.DefenseBonus += nationalityBonus + coachSysBonus; }
		if (this.AgilityBonus > 0) { this.AgilityBonus += nationalityBonus + coachSysBonus; }
		if (this.StaminaBonus > 0) { this.StaminaBonus += nationalityBonus + coachSysBonus; }
	}

	/// <summary>
	/// 選手データからのボーナス合計
	/// </summary>
	static int GetThisPlayersTotalBonus(OwnedFootballerData _data, int positionBonusIdnt, TeamData _team)
	{
		// Static mirror of PositionBonusMaker plus AddToCoachSysAndNationalityBonus for owned
		// data, returning only the summed bonus. The super-sub part is always 0 on this path.
		PositionBonusData pbd = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(positionBonusIdnt);
		int bonusTotal = 0;
		int coachSysBonus = 0;
		int captainBonus = GetCaptainBonus(_data, _team);
		int starPlayerBonus = GetStarPlayerBonus(_data, _team);
		int superSubBonus = 0;

		// The rates and parameters arrays are parallel; index i of one goes with index i of the
		// other, and index 6 is defense.
		float[] rates = { pbd.heading, pbd.kick, pbd.speed, pbd.toughness, pbd.assist, pbd.control, pbd.defense, pbd.finish, pbd.stamina };
		int[] parameters = { _data.dynamicData.heading, _data.dynamicData.kick, _data.dynamicData.speed, _data.dynamicData.toughness,
			_data.dynamicData.assist, _data.dynamicData.control, _data.dynamicData.defense, _data.dynamicData.finish, _data.dynamicData.stamina };

		int nationalityBonusPoint = 0;
		if (isUseNationalityBonus && _data.commonData.nationality_id == _nationalityBonusID) {
			nationalityBonusPoint = nationalityBonus;
		}
		if (isUseCaptainBonus) {
			coachSysBonus += captainBonus;
		}
		if (isUseStarPlayerBonus) {
			coachSysBonus += starPlayerBonus;
		}
		if (isUseSuperSubBonus) {
			coachSysBonus += superSubBonus;
		}

		for (int i = 0; i < rates.Length; i++)
		{
			int bonus = GetBonusPoint(_data, parameters[i], rates[i]);
			// As in the instance path, flat points are added only for stats whose tactical bonus
			// is positive.
			if (bonus > 0) {
				bonusTotal += bonus + nationalityBonusPoint + coachSysBonus;
			}
		}
		return bonusTotal;
	}

	static int GetStarPlayerBonus(OwnedFootballerData _data, TeamData _team)
	{
		// Gives the star points only to the footballer whose id equals the team's star id.
		if (!isUseStarPlayerBonus) {
			return 0;
		}
		int starPlayerBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue;
		if (_data.id == _team.star_player_user_footballer_id) {
			return starPlayerBonus;
		}
		return 0;
	}

	static int GetCaptainBonus(OwnedFootballerData _data, TeamData _team)
	{
		// The captain gets the bonus, and so does any field player whose slot category equals the
		// captain's. A captain in goal has category None, so nobody shares it.
		if (!isUseCaptainBonus) {
			return 0;
		}
		int captainBonus = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue;
		Player.category captainCategory = Player.category.None;
		Player.category playerCategory = Player.category.None;
		if (_data.id == _team.captain_user_footballer_id) {
			return captainBonus;
		}
		// The scan is else-if, so the captain's own slot only sets captainCategory.
		for (int i = 0; i < _team.fieldPlayers.Length; i++) {
			if (_team.fieldPlayers[i] == _team.captain_user_footballer_id) {
				captainCategory = Formation.GetPositionType(_team.formation_id, i);
			}
			else if (_team.fieldPlayers[i] == _data.id) {
				playerCategory = Formation.GetPositionType(_team.formation_id, i);
			}
		}
		if (playerCategory == captainCategory && playerCategory != Player.category.None) {
			return captainBonus;
		}
		return 0;
	}

	/// <summary>
	/// DFのボーナス合計
	/// </summary>
	static int GetThisDefendersTotalBonus(OwnedFootballerData _data, int positionBonusIdnt, TeamData _team, int _gk_defense)
	{
		int bonusTotal = 0;
		if (positionBonusIdnt == 0 || positionBonusIdnt == 1) {
			Debug.Log("Hit");
		}
		int coachSysBonus = 0;
		// Same flat-point setup as GetThisPlayersTotalBonus; only the defense entry below uses a
		// different formula.
		int captainBonus = GetCaptainBonus(_data, _team);
		int starPlayerBonus = GetStarPlayerBonus(_data, _team);
		int superSubBonus = 0;
		int nationalityBonusPoint = 0;
		if (isUseNationalityBonus && _data.commonData.nationality_id == _nationalityBonusID) {
			nationalityBonusPoint = nationalityBonus;
		}
		if (isUseCaptainBonus) {
			coachSysBonus += captainBonus;
		}
		if (isUseStarPlayerBonus) {
			coachSysBonus += starPlayerBonus;
		}
		if (isUseSuperSubBonus) {
			coachSysBonus += superSubBonus;
		}

		PositionBonusData pbd = DataBase.ManagerBase<PositionBonusDataManager, PositionBonusData>.Get(positionBonusIdnt);
		float[] rates = { pbd.heading, pbd.kick, pbd.speed, pbd.toughness, pbd.assist, pbd.control, pbd.defense, pbd.finish, pbd.stamina };
		int[] parameters = { _data.dynamicData.heading, _data.dynamicData.kick, _data.dynamicData.speed, _data.dynamicData.toughness,
			_data.dynamicData.assist, _data.dynamicData.control, _data.dynamicData.defense, _data.dynamicData.finish, _data.dynamicData.stamina };

		for (int i = 0; i < rates.Length; i++)
		{
			int bonus;
			// Index 6 is defense in the parallel arrays, so it takes the defense-line formula with
			// the keeper share.
			if (i == 6) {
				// defense
				bonus = GetDefenseLineBonus(_data.dynamicData.strategy, parameters[i], rates[i], _team, _gk_defense);
			} else {
				bonus = GetBonusPoint(_data, parameters[i], rates[i]);
			}
			if (bonus > 0) {
				bonusTotal += bonus + nationalityBonusPoint + coachSysBonus;
			}
		}
		return bonusTotal;
	}

	/// <summary>
	/// GKのボーナス合計
	/// </summary>
	public static int GetGKBonusTotalPoint(TeamData _team, int nationalityID)
	{
		// The keeper gets no tactical part, only the flat points, each multiplied by five.
		int bonusTotal = 0;
		if (isUseCaptainBonus) {
			if (_team.goalKeeper == _team.captain_user_footballer_id) {
				bonusTotal += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("CAPTAIN_SYS_BONUS_POINTS").intValue * 5;
			}
		}
		if (isUseStarPlayerBonus) {
			if (_team.goalKeeper == _team.star_player_user_footballer_id) {
				bonusTotal += DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("STAR_PLAYER_SYS_BONUS_POINTS").intValue * 5;
			}
		}
		// The caller passes the keeper's nationality id, which is compared against the shared
		// bonus nationality.
		if (isUseNationalityBonus && nationalityID == _nationalityBonusID) {
			bonusTotal += nationalityBonus * 5;
		}
		return bonusTotal;
	}
    
	/// <summary>
	/// チーム総合ボーナスポイントpublic static版
	/// </summary>
	public static int GetBonusTotalPoint(OwnedFootballerData _data, TeamData _team, int _position_id, int _gk_defense)
	{
		// A null team or formation id 0 gives a total of 0.
		if(_team == null){
			return 0;
		}

		if (_team.formation_id == 0)
		{
			return 0;
		}
		
		int bonusTotal = 0;
		int formationId = _team.formation_id;
        // Any constant still at 0, for example when no FieldPlayer has run Awake, is loaded here
        // through its property so its masked copy stays in step.
        if (tacticalBonusDenomi == 0)
        {
            tacticalBonusDenomi = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_DENOMI").floatValue;
        }
        if (bonusRate == 0)
        {
            bonusRate = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("BASE_TACTICAL_BONUS_FACTOR").floatValue;
        }
        if (threshold == 0)
        {
            threshold = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("MAX_TACTICAL_BONUS_RATE").floatValue;
        }

        if (gkBonusFactor == 0)
        {
            gkBonusFactor = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("GK_DEFENSE_BONUS_DENOMI").floatValue;
        }

        // The coefficient loads only when the key exists; otherwise it stays 0 and the check
        // repeats on each call.
        if (formationCoefficient == 0 
            && DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.ContainsId("ADDITIONAL_POSITION_BONUS_COEFFICIENT"))
        {
            formationCoefficient = DataBase.ManagerBase<MatchConstantDataManager, MatchConstantData>.Get("ADDITIONAL_POSITION_BONUS_COEFFICIENT").floatValue;
        }
		
		// A null footballer gives 0.
		if (_data != null)
		{
			int bonus_id = Formation.GetPositionBonusId(formationId, _position_id);
			int bonusType = getBonusType(bonus_id);
			int bonusTypeRate = getBonusTypeRate(bonus_id);
            Debug.Log("<color=lime> bonusType = " + bonusType + "</color>");
			
			// Types 0 and 1 take the defender path with the unresolved id. Types 4, 5, 6 and 10
			// are resolved to a role from owned data, as in PositionBonusMaker, and all other
			// types use the id as it stands.
			switch (bonusType)
			{
				case 0:
				case 1:
					bonusTotal = GetThisDefendersTotalBonus(_data, bonus_id, _team, _gk_defense);
					break;
				case 4:
					SideHalfType sideHalfType = SelectSideHalfType_Static(_data);
					
					if (sideHalfType == SideHalfType.SideHalf)
					{
						bonusType = 4;
					}
					else if (sideHalfType == SideHalfType.PlaceKicker)
					{
						bonusType = 12;
					}
					bonus_id = bonusType + bonusTypeRate * bonusTypeRateDivider;
					
					bonusTotal = GetThisPlayersTotalBonus(_data, bonus_id, _team);
					break;
				case 5:
					SideAttackingMidFielderType sideAttackerType = SelectSideAttackingMidfielderType_Static(_data);
					
					if (sideAttackerType == SideAttackingMidFielderType.SideAttacker)
					{
						bonusType = 5;
					}
					else if (sideAttackerType == SideAttackingMidFielderType.ShadowStriker)
					{
						bonusType = 11;
					}
					bonus_id = bonusType + bonusTypeRate * bonusTypeRateDivider;
					
					bonusTotal = GetThisPlayersTotalBonus(_data, bonus_id, _team);
					break;
				case 6:
					CenterAttackingMidFielderType centerAttackerType = SelectCenterAttackingMidfielderType_Static(_data);
					
					if (centerAttackerType == CenterAttackingMidFielderType.PlayMaker)
					{
						bonusType = 6;
					}
					else if (centerAttackerType == CenterAttackingMidFielderType.ShadowStriker)
					{
						bonusType = 11;
					}
					bonus_id = bonusType + bonusTypeRate * bonusTypeRateDivider;
					
					bonusTotal = GetThisPlayersTotalBonus(_data, bonus_id, _team);
					break;
				case 10:
					OneTopType oneTopType = SelectOneTopType_Static(_data);
					
					if (oneTopType == OneTopType.CenterForward)
					{
						bonusType = 8;
					}
					else if (oneTopType == OneTopType.Striker)
					{
						bonusType = 10;
					}
					bonus_id = bonusType + bonusTypeRate * bonusTypeRateDivider;
					
					bonusTotal = GetThisPlayersTotalBonus(_data, bonus_id, _team);
					break;
				default:
					bonusTotal = GetThisPlayersTotalBonus(_data, bonus_id, _team);
					break;
			}
		}
		
		return bonusTotal;
	}
    
    /// <summary>
    /// Scores two roles: PlayMaker gets its skill ratio plus any margin of Control + Assist over
    /// Agility + Speed, and ShadowStriker gets the opposite margin. With a skill ratio of 10,
    /// Control 60, Assist 50, Agility 40 and Speed 45, the scores are 35 against 0, so PlayMaker
    /// wins.
    /// </summary>
    public CenterAttackingMidFielderType SelectCenterAttackingMidfielderType()
	{
		// Only two of the four slots are filled; the others stay 0 and can never beat a running
		// maximum that starts at 0.
		int[] scores = new int[4];
		CenterAttackingMidFielderType curType = CenterAttackingMidFielderType.PlayMaker;
        	
        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_PlayMaker);
		scores[1] = 0;
		
		// Only one side gets the margin. With a ratio of 15 and Agility + Speed 20 above Control +
		// Assist, the scores are 15 against 20, so ShadowStriker wins.
		if (this.Control + this.Assist >= this.Agility + this.Speed)
		{
			scores[0] = scores[0] + ((this.Control + this.Assist) - (this.Agility + this.Speed));
		}
		else
		{
			scores[1] = scores[1] + ((this.Agility + this.Speed) - (this.Control + this.Assist));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			// A strict greater-than means ties keep the earlier type, and if every score is 0 or
			// less the default set above is kept.
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = CenterAttackingMidFielderType.PlayMaker;
						break;
					case 1:
						curType = CenterAttackingMidFielderType.ShadowStriker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
	}
	
	/// <summary>
    /// サイドアタッキングミッドフィルダー
    /// </summary>
	public SideAttackingMidFielderType SelectSideAttackingMidfielderType()
	{
		// Same scoring as SelectCenterAttackingMidfielderType, but the skill group is
		// SideAttacker; the winning type is SideAttacker or ShadowStriker.
		int[] scores = new int[3];
		SideAttackingMidFielderType curType = SideAttackingMidFielderType.SideAttacker;

        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_SideAttacker);
        		
		scores[1] = 0;
		if (this.Control + this.Assist >= this.Agility + this.Speed)
		{
			scores[0] = scores[0] + ((this.Control + this.Assist) - (this.Agility + this.Speed));
		}
		else
		{
			scores[1] = scores[1] + ((this.Agility + this.Speed) - (this.Control + this.Assist));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		// The strict greater-than keeps SideAttacker on ties and when every score is 0 or less.
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = SideAttackingMidFielderType.SideAttacker;
						break;
					case 1:
						curType = SideAttackingMidFielderType.ShadowStriker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
	}
	
	/// <summary>
	/// サイドハーフ
	/// </summary>
    public SideHalfType SelectSideHalfType()
	{
		// Both roles have a skill group ratio. The margin of Speed + Defense over Control +
		// ShotPower goes to SideHalf, and the reverse margin goes to PlaceKicker.
		SideHalfType curType = SideHalfType.SideHalf;
		int[] scores = new int[3];

        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_SideHalf);
        scores[1] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_PlaceKicker);
			
		if (this.Speed + this.Defense >= this.Control + this.ShotPower)
		{
			scores[0] = scores[0] + ((this.Speed + this.Defense) - (this.Control + this.ShotPower));
		}
		else
		{
			scores[1] = scores[1] + ((this.Control + this.ShotPower) - (this.Speed + this.Defense));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		// A tie keeps SideHalf, the earlier entry; all scores at 0 or less also keep SideHalf.
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = SideHalfType.SideHalf;
						break;
					case 1:
						curType = SideHalfType.PlaceKicker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
	}
	
	/// <summary>
	/// ワントップ
	/// </summary>
    public OneTopType SelectOneTopType()
	{
		// Skill ratios alone decide here, with no stat margin. Both at 0 or less keep the default
		// Striker, but a positive tie goes to CenterForward because index 0 is checked first.
		OneTopType curType = OneTopType.Striker;
		int[] scores = new int[3];

        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_CenterForward);
        scores[1] = FinishPatternUtil.GetTotalRatioInGroup(this, SkillGroupCategory.PS_Striker);

		#region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = OneTopType.CenterForward;
						break;
					case 1:
						curType = OneTopType.Striker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
	}
    
    /// <summary>
    /// Builds an OwnedSkill from the three skill ids, leaving a row empty when its id is not
    /// positive. Each row holds skill id, level and logic skill id, and the result is then scored
    /// like the instance version.
    /// </summary>
    public static CenterAttackingMidFielderType SelectCenterAttackingMidfielderType_Static(OwnedFootballerData _data)
	{
		int[] scores = new int[4];
        OwnedSkill skill = new OwnedSkill();
        
        int skillId = _data.skill_id1;
        SkillData skill_data;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[0, 0] = skill_data.skill_id;
            skill[0, 1] = skill_data.level;
            skill[0, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id2;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[1, 0] = skill_data.skill_id;
            skill[1, 1] = skill_data.level;
            skill[1, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id3;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[2, 0] = skill_data.skill_id;
            skill[2, 1] = skill_data.level;
            skill[2, 2] = skill_data.logic_skill_id;
        }
        
		CenterAttackingMidFielderType curType = CenterAttackingMidFielderType.PlayMaker;
		
        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_PlayMaker);
		scores[1] = 0;
		int ctrl = _data.dynamicData.control;
		int asst = _data.dynamicData.assist;
		// The finish value stands in for Agility, matching the mapping in GetFootballer.
		int fncs = _data.dynamicData.finish;
		int spd = _data.dynamicData.speed;
		
		if (ctrl + asst >= fncs + spd)
		{
			scores[0] = scores[0] + ((ctrl + asst) - (fncs + spd));
		}
		else
		{
			scores[1] = scores[1] + ((fncs + spd) - (ctrl + asst));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = CenterAttackingMidFielderType.PlayMaker;
						break;
					case 1:
						curType = CenterAttackingMidFielderType.ShadowStriker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
		
	}
	
	/// <summary>
	/// Static twin of SelectSideAttackingMidfielderType, reading skills and stats from owned data.
	/// </summary>
	public static SideAttackingMidFielderType SelectSideAttackingMidfielderType_Static(OwnedFootballerData _data)
	{
		int[] scores = new int[3];
        OwnedSkill skill = new OwnedSkill();

        int skillId = _data.skill_id1;
        SkillData skill_data;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[0, 0] = skill_data.skill_id;
            skill[0, 1] = skill_data.level;
            skill[0, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id2;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[1, 0] = skill_data.skill_id;
            skill[1, 1] = skill_data.level;
            skill[1, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id3;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[2, 0] = skill_data.skill_id;
            skill[2, 1] = skill_data.level;
            skill[2, 2] = skill_data.logic_skill_id;
        }
		SideAttackingMidFielderType curType = SideAttackingMidFielderType.SideAttacker;
		
        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_SideAttacker);

		
		scores[1] = 0;
		int ctrl = _data.dynamicData.control;
		int asst = _data.dynamicData.assist;
		int fncs = _data.dynamicData.finish;
		int spd = _data.dynamicData.speed;
		
		if (ctrl + asst >= fncs + spd)
		{
			scores[0] = scores[0] + ((ctrl + asst) - (fncs + spd));
		}
		else
		{
			scores[1] = scores[1] + ((fncs + spd) - (ctrl + asst));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = SideAttackingMidFielderType.SideAttacker;
						break;
					case 1:
						curType = SideAttackingMidFielderType.ShadowStriker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
		
	}
	
	/// <summary>
	/// Static twin of SelectSideHalfType; kick stands in for ShotPower.
	/// </summary>
	public static SideHalfType SelectSideHalfType_Static(OwnedFootballerData _data)
	{
		SideHalfType curType = SideHalfType.SideHalf;
		int[] scores = new int[3];
        OwnedSkill skill = new OwnedSkill();
        
        int skillId = _data.skill_id1;
        SkillData skill_data;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[0, 0] = skill_data.skill_id;
            skill[0, 1] = skill_data.level;
            skill[0, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id2;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[1, 0] = skill_data.skill_id;
            skill[1, 1] = skill_data.level;
            skill[1, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id3;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[2, 0] = skill_data.skill_id;
            skill[2, 1] = skill_data.level;
            skill[2, 2] = skill_data.logic_skill_id;
        }

        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_SideHalf);
        scores[1] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_PlaceKicker);
		int ctrl = _data.dynamicData.control;
		int kick = _data.dynamicData.kick;
		int def  = _data.dynamicData.defense;
		int spd  = _data.dynamicData.speed;
		
		if (spd  + def >= ctrl + kick) {
			scores[0] = scores[0] + ((spd  + def) - (ctrl + kick));
		} else {
			scores[1] = scores[1] + ((ctrl + kick) - (spd  + def));
		}
		
		#region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = SideHalfType.SideHalf;
						break;
					case 1:
						curType = SideHalfType.PlaceKicker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
		
	}
	
	/// <summary>
	/// Static twin of SelectOneTopType; only the skill rows matter.
	/// </summary>
	public static OneTopType SelectOneTopType_Static(OwnedFootballerData _data)
	{
		OneTopType curType = OneTopType.Striker;
		int[] scores = new int[3];
        OwnedSkill skill = new OwnedSkill();
        
        int skillId = _data.skill_id1;
        SkillData skill_data;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[0, 0] = skill_data.skill_id;
            skill[0, 1] = skill_data.level;
            skill[0, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id2;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[1, 0] = skill_data.skill_id;
            skill[1, 1] = skill_data.level;
            skill[1, 2] = skill_data.logic_skill_id;
        }
        skillId = _data.skill_id3;
        if (skillId > 0)
        {
            skill_data = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillId);
            skill[2, 0] = skill_data.skill_id;
            skill[2, 1] = skill_data.level;
            skill[2, 2] = skill_data.logic_skill_id;
        }
        
        scores[0] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_CenterForward);
        scores[1] = FinishPatternUtil.GetTotalRatioInGroup(skill, SkillGroupCategory.PS_Striker);
        
        #region Final process
		int index = 0;
		int maxValue = 0;
		
		while (index < scores.Length)
		{
			if (maxValue < scores[index])
			{
				maxValue = scores[index];
				
				switch (index)
				{
					case 0:
						curType = OneTopType.CenterForward;
						break;
					case 1:
						curType = OneTopType.Striker;
						break;
				}
			}
			
			++index;
		}
		#endregion
		
		return curType;
		
	}

	/// <summary>
	/// 基本パラメータ計算(オーバーライド)
	/// </summary>
	public int GetTotal()
    {
        // Ten stats including Tactics, unlike getPlayerPower, which leaves Tactics out.
        return this.ShotPower + this.Header + this.Agility + this.Assist + this.Control
            + this.Defense + this.Speed + this.Toughness + this.Stamina + this.Tactics;
    }
    
    /// <summary>
    /// ボーナス含めた総合値
    /// </summary>
    public int GetBonusTotal()
    {
        // Live bonuses only; GetBonusTotalOriginal gives the same sum from the masked copies.
        return this.ShotBonus + this.HeaderBonus + this.AgilityBonus + this.AssistBonus + this.ControlBonus
            + this.DefenseBonus + this.SpeedBonus + this.ToughnessBonus + this.StaminaBonus;
    }

	public int GetBonusTotalOriginal()
	{
		// Each copy is unmasked with the instance id before summing, so it equals GetBonusTotal
		// when nothing has changed since the copies were written.
		return (ShotBonusOriginal ^ this.GetInstanceID()) + (HeaderBonusOriginal ^ this.GetInstanceID()) + (AgilityBonusOriginal ^ this.GetInstanceID()) + (AssistBonusOriginal ^ this.GetInstanceID()) + (ControlBonusOriginal ^ this.GetInstanceID())
			+ (DefenseBonusOriginal ^ this.GetInstanceID()) + (SpeedBonusOriginal ^ this.GetInstanceID()) + (ToughnessBonusOriginal ^ this.GetInstanceID()) + (StaminaBonusOriginal ^ this.GetInstanceID());
	}

    /// <summary>
    /// 基本パラメータ計算
    /// </summary>
	int _GetTotal(int[] abilities)
    {
        // Sums the unmasked entries of a masked array, skipping index 0 (parameterIDs.Level).
        int total = 0;

        for (int i = 0; i < abilities.Length; i++)
        {
            if (i != (int)parameterIDs.Level ) 
            {
                total += _xor(abilities[i]);
            }
        }

        return total;
    }
    
    /// <summary>
    /// チェックサム
    /// </summary>
	public bool Checksum()
    {
		// 空需兵として無効な数値かどうかのチェック
		if (id == 0) {
			// A player with id 0 counts as empty and always passes.
			return true;
		} else if ( ShotPower < 0 ||
					Header < 0 ||
					Agility < 0 ||
					Assist < 0 ||
					Control < 0 ||
					Defense < 0 ||
					Speed < 0 ||
					Toughness < 0 ||
					Stamina < 0 ||
					Tactics < 0) {
			Debug.LogError(string.Format("Found Negative number on {0}", name));
			return false;
		} else if (CurrentLevel > MaxLevel &&
					MaxLevel != 0) {
			Debug.LogError(string.Format("CurrentLevel over MaxLevel on {0}", name));
			return false;
		}

		// Two totals must both match the live stats plus AllocatablePt: element 0 of the common
		// and owned arrays combined, and the sum of all other elements of both arrays.
		if (GetTotal() + AllocatablePt != _xor(commonAbilities[0]) + _xor(ownedAbilities[0])
            || GetTotal() + AllocatablePt != _GetTotal(commonAbilities) + _GetTotal(ownedAbilities))
        {
            Debug.LogError(string.Format("{0} checksum error[fl:{1},t1:{2},t2:{3}]", name, GetTotal() + AllocatablePt, _xor(commonAbilities[0]) + _xor(ownedAbilities[0]), _GetTotal(commonAbilities) + _GetTotal(ownedAbilities)));
            return false;
        }
        
        // The common values act as floors: entries 1 to 10 follow parameterIDs shifted down by
        // one, and each live stat must be at least its entry.
        if (ShotPower   < _xor(commonAbilities[1]) ||
            Header      < _xor(commonAbilities[2]) ||
            Speed       < _xor(commonAbilities[3]) ||
            Toughness   < _xor(commonAbilities[4]) ||
            Agility     < _xor(commonAbilities[5]) ||
            Assist      < _xor(commonAbilities[6]) ||
            Control     < _xor(commonAbilities[7]) ||
            Defense     < _xor(commonAbilities[8]) ||
            Tactics     < _xor(commonAbilities[9]) ||
            Stamina     < _xor(commonAbilities[10]))
        {
            Debug.LogError(string.Format("{0} of common abilities over the dynamic abilities", name));
            return false;
        }

        return true;
    }

	public bool BonusChecksum() {
		// As in Checksum, id 0 passes.
		if (id == 0) {
			return true;
		}

		// The sum is compared first, then each bonus against its own unmasked copy.
		if (!(GetBonusTotal().Equals(this.GetBonusTotalOriginal()))) {
			Debug.LogError(string.Format("{0} bonus total checksum failed", name));
			return false;
		}

		if(	!(ShotBonus.Equals(ShotBonusOriginal ^ this.GetInstanceID())) || 
			!(HeaderBonus.Equals(HeaderBonusOriginal ^ this.GetInstanceID())) || 
			!(AgilityBonus.Equals(AgilityBonusOriginal ^ this.GetInstanceID())) || 
			!(AssistBonus.Equals(AssistBonusOriginal ^ this.GetInstanceID())) || 
			!(ControlBonus.Equals(ControlBonusOriginal ^ this.GetInstanceID())) || 
			!(DefenseBonus.Equals(DefenseBonusOriginal ^ this.GetInstanceID())) || 
			!(SpeedBonus.Equals(SpeedBonusOriginal ^ this.GetInstanceID())) || 
			!(ToughnessBonus.Equals(ToughnessBonusOriginal ^ this.GetInstanceID())) || 
			!(StaminaBonus.Equals(StaminaBonusOriginal ^ this.GetInstanceID()))) {
			Debug.LogError(string.Format("{0} bonus value checksum failed", name));
			return false;
		}

		return true;
	}

	public static bool BonusConstantChecksum() {
		// Reverses each setter's transform: the copy is XORed with the type hash and read back as
		// float bits. Floats are compared with Mathf.Approximately; the integer nationality points
		// must match exactly.
		if( !Mathf.Approximately(bonusRate, System.BitConverter.ToSingle(System.BitConverter.GetBytes(FieldPlayer.bonusRateOriginal ^ typeof(FieldPlayer).GetHashCode()), 0))
		 || !Mathf.Approximately(threshold, System.BitConverter.ToSingle(System.BitConverter.GetBytes(FieldPlayer.thresholdOriginal ^ typeof(FieldPlayer).GetHashCode()), 0))
		 || !Mathf.Approximately(gkBonusFactor, System.BitConverter.ToSingle(System.BitConverter.GetBytes(FieldPlayer.gkBonusFactorOriginal ^ typeof(FieldPlayer).GetHashCode()), 0))
		 || !Mathf.Approximately(tacticalBonusDenomi, System.BitConverter.ToSingle(System.BitConverter.GetBytes(FieldPlayer.tacticalBonusDenomiOriginal ^ typeof(FieldPlayer).GetHashCode()), 0))
		 || !nationalityBonus.Equals(FieldPlayer.nationalityBonusOriginal ^ typeof(FieldPlayer).GetHashCode())) {
			Debug.LogError(string.Format("bonus constant checksum failed"));
			return false;
		}
		return true;
	}
    
    /// <summary>
    /// 選手カードから選手データクラスへ変換する
    /// </summary>
	public FootballerData GetFootballer()
    {
        // Maps the card's fields to the data names, with ShotPower to kick and Agility to finish.
        // The used points are the live total plus free points minus the common total, and
        // calculatePoint is the unmasked owned entry 0.
        return new FootballerData()
        {
            user_footballer_id  = NumberInTheClub,
            footballer_id       = id,
            footballer_type     = (int)footballer_type,
            kick                = ShotPower,
            heading             = Header,
            finish              = Agility,
            assist              = Assist,
            control             = Control,
            defense             = Defense,
            speed               = Speed,
            toughness           = Toughness,
            stamina             = Stamina,
            strategy            = Tactics,
            level               = CurrentLevel,
            currectUsedPoint    = GetTotal() + AllocatablePt - _GetTotal(commonAbilities),
            calculatePoint      = _xor(ownedAbilities[0]),
        };
    }

	public FootballerBonusData GetFootballerBonusData() {
		// Carries each bonus beside its unmasked copy, plus both sums, and the position category
		// for the current formation slot.
		return new FootballerBonusData(){
			user_footballer_id = NumberInTheClub,
			footballer_id = id,
			footballer_type = (int)footballer_type,
			level = CurrentLevel,
			position_type = (int)Formation.GetPositionType(formationID, positionID),
			shot_bonus = ShotBonus,
			shot_bonus_original = ShotBonusOriginal ^ this.GetInstanceID(),
			header_bonus = HeaderBonus,
			header_bonus_original = HeaderBonusOriginal ^ this.GetInstanceID(),
			agility_bonus = AgilityBonus,
			agility_bonus_original = AgilityBonusOriginal ^ this.GetInstanceID(),
			assist_bonus = AssistBonus,
			assist_bonus_original = AssistBonusOriginal ^ this.GetInstanceID(),
			control_bonus = ControlBonus,
			control_bonus_original = ControlBonusOriginal ^ this.GetInstanceID(),
			defense_bonus = DefenseBonus,
			defense_bonus_original = DefenseBonusOriginal ^ this.GetInstanceID(),
			speed_bonus = SpeedBonus,
			speed_bonus_original = SpeedBonusOriginal ^ this.GetInstanceID(),
			toughness_bonus = ToughnessBonus,
			toughness_bonus_original = ToughnessBonusOriginal ^ this.GetInstanceID(),
			stamina_bonus = StaminaBonus,
			stamina_bonus_original = StaminaBonusOriginal ^ this.GetInstanceID(),
			bonus_total = GetBonusTotal(),
			bonus_total_original = GetBonusTotalOriginal()
		};
	}
    
    /// <summary>
    /// XOR算出関数
    /// </summary>
	private int _xor(int val)
    {
        // XOR is its own inverse, so _xor(_xor(v)) returns v. Values masked by one instance decode
        // correctly only with that same instance's id.
        return val ^ this.GetInstanceID();
    }

	/// <summary>
	/// Index order of the ability arrays; Level (0) is the entry _GetTotal skips.
	/// </summary>
	public enum parameterIDs
	{
		Level = 0,
		Exp = 1,
		ShotPower = 2,
		Header = 3,
		Speed = 4,
		Toughness = 5,
		Agility = 6,
		Assist = 7,
		Control = 8,
		Defense = 9,
		Tactics = 10,
		Stamina = 11,
	}
    
    /// <summary>
    /// ポジションボーナス役割
    /// </summary>
	public enum SideHalfType
	{
		/// <summary>
		/// Role types chosen by SelectSideHalfType; MAX is never returned.
		/// </summary>
		SideHalf,
		PlaceKicker,
		MAX,
	}
	
	/// <summary>
	/// Role types for side attacking midfield; PositionBonusMaker maps ShadowStriker to bonus type
	/// 11.
	/// </summary>
	public enum SideAttackingMidFielderType
	{
		SideAttacker,
		ShadowStriker,
		MAX,
	}
	
	/// <summary>
	/// Only PlayMaker and ShadowStriker are ever returned by the selection methods here.
	/// </summary>
	public enum CenterAttackingMidFielderType
	{
		PlayMaker,
		ShadowStriker,
		ZeroTop,
		MAX,
	}

	/// <summary>
	/// Role types for a lone striker slot; PositionBonusMaker maps CenterForward to type 8 and
	/// Striker to type 10.
	/// </summary>
	public enum OneTopType
	{
		CenterForward,
		Striker,
		MAX,
	}
}
