/*
 * Checks whether the team being edited meets the limits of the selected match type (cup, night cup
 * or legend mission), and shows a warning dialog for the first rule it breaks. Init zeroes every
 * limit and counter and then loads them from cup schedule data or from the current legend stage.
 * Update loads them once the team is set up and keeps the cost label current. IsLimitCheck reloads
 * them and runs the checks in a fixed order. Each limit and counter property also stores a
 * Utility.Xor copy of its value, and isValidData compares these copies with the backing fields
 * before any rule runs. For legend missions a changed formation is flagged, and
 * SaveLegendFormationId then offers to save it to the server or to start the game.
 */
using UnityEngine;

using System.Collections.Generic;
using Network;

public class DeckLimit
{
	/// <summary>
	/// Legend mission type ids from 1 to 1099 are formation missions. IsLimitCheck expects
	/// check_formation to equal formation_id plus this value, so formation 5 must match mission id
	/// 1005.
	/// </summary>
	private const int MISSION_FORMATION = 1000;
	/// <summary>
	/// Mission ids strictly between this and MISSION_STAR_END are cost missions, and their deck
	/// cost is the id minus this value, so 1135 gives a cost of 35. An id of exactly 1100 falls in
	/// neither range.
	/// </summary>
	private const int MISSION_STAR = 1100;
	private const int MISSION_STAR_END = 2000;
	
	/// <summary>
	/// Starting line-up size for the nationality rule: the team needs at least this many, minus
	/// nationality_foreigner, players of the required nationality.
	/// </summary>
	private static readonly int STATING_MENBER_NUM = 11;
	
	public TeamManager teamManager;
	
	/// <summary>
	/// Stays null until SetUpParam finds the schedule; Update treats null as meaning the cup limits
	/// still need loading.
	/// </summary>
	public CupScheduleData _cupData;
	
	/// <summary>
	/// Same role as _cupData for night cups, filled by SetUpNightCupParam.
	/// </summary>
	public NightCupScheduleData _nightCupData;
	
	public bool award_check;
	
	/// <summary>
	/// Chooses which award check runs (stock ownership or team membership) and whether the
	/// rare-legend limits apply at all.
	/// </summary>
	public bool match_mode;
	
	/// <summary>
	/// A value of 0 makes both cup setup methods return without loading anything.
	/// </summary>
	public int cup_schedule_id;
	
	public int cup_number;
	
	/// <summary>
	/// Friend-player cap that IsLimitCheck uses; a negative value turns the friend check off.
	/// max_friends is loaded from cup data, but that check does not read it.
	/// </summary>
	public int limit_friendsPlayer = TeamManager.SUB_PLAYER_NUM;
	
	public TheGame.MatchType matchType = TheGame.MatchType.RepresentationGame;
	
	/// <summary>
	/// The backing fields are public, but only writes through the matching property refresh the
	/// copy in originalValue that isValidData checks.
	/// </summary>
	public int _deck_cost;
	
	public int _nowCost;
	
	public int _nowMaxRarity;
	
	public int _nowBarcodeNum;
	
	public int _nowDuplicatedNum;
	
	public int _nowLegendNum;
	
	public int _nowNationalityNum;
	
	public int _nowFriendPlayerNum;
	
	public int _max_rarities;
	
	public int _min_barcode;
	
	public int _max_legend;
	
	public int _nationality;
	
	public int _nationality_foreigner;
	
	public int _max_duplicated_footballer;
	
	public int _max_friends;
	
	public int _award_footballer1;
	
	public int _award_footballer2;
	
	public int _rare7_legend_num;
	
	public int _rare6_legend_num;
	
	public int _rare5_legend_num;
	
	/// <summary>
	/// Every limit and counter property below follows one pattern: the setter writes the backing
	/// field and then stores Utility.Xor of the value in originalValue under the property's name.
	/// </summary>
	public int deck_cost
	{
		get
		{
			return _deck_cost;
		}
		set
		{
			_deck_cost = value;
			originalValue["deck_cost"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowCost
	{
		get
		{
			return _nowCost;
		}
		set
		{
			_nowCost = value;
			originalValue["nowCost"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowMaxRarity
	{
		get
		{
			return _nowMaxRarity;
		}
		set
		{
			_nowMaxRarity = value;
			originalValue["nowMaxRarity"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowBarcodeNum
	{
		get
		{
			return _nowBarcodeNum;
		}
		set
		{
			_nowBarcodeNum = value;
			originalValue["nowBarcodeNum"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowDuplicatedNum
	{
		get
		{
			return _nowDuplicatedNum;
		}
		set
		{
			_nowDuplicatedNum = value;
			originalValue["nowDuplicatedNum"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowLegendNum
	{
		get
		{
			return _nowLegendNum;
		}
		set
		{
			_nowLegendNum = value;
			originalValue["nowLegendNum"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowNationalityNum
	{
		get
		{
			return _nowNationalityNum;
		}
		set
		{
			_nowNationalityNum = value;
			originalValue["nowNationalityNum"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nowFriendPlayerNum
	{
		get
		{
			return _nowFriendPlayerNum;
		}
		set
		{
			_nowFriendPlayerNum = value;
			originalValue["nowFriendPlayerNum"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int max_rarities
	{
		get
		{
			return _max_rarities;
		}
		set
		{
			_max_rarities = value;
			originalValue["max_rarities"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int min_barcode
	{
		get
		{
			return _min_barcode;
		}
		set
		{
			_min_barcode = value;
			originalValue["min_barcode"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int max_legend
	{
		get
		{
			return _max_legend;
		}
		set
		{
			_max_legend = value;
			originalValue["max_legend"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nationality
	{
		get
		{
			return _nationality;
		}
		set
		{
			_nationality = value;
			originalValue["nationality"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int nationality_foreigner
	{
		get
		{
			return _nationality_foreigner;
		}
		set
		{
			_nationality_foreigner = value;
			originalValue["nationality_foreigner"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int max_duplicated_footballer
	{
		get
		{
			return _max_duplicated_footballer;
		}
		set
		{
			_max_duplicated_footballer = value;
			originalValue["max_duplicated_footballer"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int max_friends
	{
		get
		{
			return _max_friends;
		}
		set
		{
			_max_friends = value;
			originalValue["max_friends"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int award_footballer1
	{
		get
		{
			return _award_footballer1;
		}
		set
		{
			_award_footballer1 = value;
			originalValue["award_footballer1"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int award_footballer2
	{
		get
		{
			return _award_footballer2;
		}
		set
		{
			_award_footballer2 = value;
			originalValue["award_footballer2"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int rare7_legend_num
	{
		get
		{
			return _rare7_legend_num;
		}
		set
		{
			_rare7_legend_num = value;
			originalValue["rare7_legend_num"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int rare6_legend_num
	{
		get
		{
			return _rare6_legend_num;
		}
		set
		{
			_rare6_legend_num = value;
			originalValue["rare6_legend_num"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	public int rare5_legend_num
	{
		get
		{
			return _rare5_legend_num;
		}
		set
		{
			_rare5_legend_num = value;
			originalValue["rare5_legend_num"] = Utility.Xor(value, typeof(DeckLimit));
		}
	}
	
	/// <summary>
	/// Keyed by property name. An entry exists only after its setter has run once, and _init_ makes
	/// sure that happens for all twenty properties.
	/// </summary>
	private Dictionary<string, int> originalValue = new Dictionary<string, int>();

	/// <summary>
	/// Returns true only if every backing field equals Utility.Xor of its stored copy. The
	/// dictionary indexer throws KeyNotFoundException for a missing key, so _init_ must run before
	/// this is called.
	/// </summary>
	public bool isValidData()
	{
		return _deck_cost == Utility.Xor(originalValue["deck_cost"], typeof(DeckLimit)) && _nowCost == Utility.Xor(originalValue["nowCost"], typeof(DeckLimit)) && _nowMaxRarity == Utility.Xor(originalValue["nowMaxRarity"], typeof(DeckLimit)) && _nowBarcodeNum == Utility.Xor(originalValue["nowBarcodeNum"], typeof(DeckLimit)) && _nowDuplicatedNum == Utility.Xor(originalValue["nowDuplicatedNum"], typeof(DeckLimit)) && _nowLegendNum == Utility.Xor(originalValue["nowLegendNum"], typeof(DeckLimit)) && _nowNationalityNum == Utility.Xor(originalValue["nowNationalityNum"], typeof(DeckLimit)) && _nowFriendPlayerNum == Utility.Xor(originalValue["nowFriendPlayerNum"], typeof(DeckLimit)) && _max_rarities == Utility.Xor(originalValue["max_rarities"], typeof(DeckLimit)) && _min_barcode == Utility.Xor(originalValue["min_barcode"], typeof(DeckLimit)) && _max_legend == Utility.Xor(originalValue["max_legend"], typeof(DeckLimit)) && _nationality == Utility.Xor(originalValue["nationality"], typeof(DeckLimit)) && _nationality_foreigner == Utility.Xor(originalValue["nationality_foreigner"], typeof(DeckLimit)) && _max_duplicated_footballer == Utility.Xor(originalValue["max_duplicated_footballer"], typeof(DeckLimit)) && _max_friends == Utility.Xor(originalValue["max_friends"], typeof(DeckLimit)) && _award_footballer1 == Utility.Xor(originalValue["award_footballer1"], typeof(DeckLimit)) && _award_footballer2 == Utility.Xor(originalValue["award_footballer2"], typeof(DeckLimit)) && _rare7_legend_num == Utility.Xor(originalValue["rare7_legend_num"], typeof(DeckLimit)) && _rare6_legend_num == Utility.Xor(originalValue["rare6_legend_num"], typeof(DeckLimit)) && _rare5_legend_num == Utility.Xor(originalValue["rare5_legend_num"], typeof(DeckLimit));
	}

	public LegendInfo InfoData;
	
	/// <summary>
	/// Stays null until SetUpLegendMissionParam runs; Update uses null as the signal to load the
	/// legend stage.
	/// </summary>
	public LegendMissionsData pLegendData;
	
	public LegendMissionTypesData[] pMissionData = new LegendMissionTypesData[4];
	
	private string[] mission_name = new string[4];
	
	private int[] mission = new int[4];
	
	/// <summary>
	/// The formation mission id from the legend stage, or 0 when the stage has none. IsLimitCheck
	/// compares it with formation_id + MISSION_FORMATION.
	/// </summary>
	public int check_formation;
	
	public int formation_id;

	/// <summary>
	/// Set when the legend team's formation differs from the saved one; cleared by the save result
	/// dialogs.
	/// </summary>
	public bool f_formation;
	
	public string formation_name = string.Empty;
	
	/// <summary>
	/// When null or empty, any formation passes the cup formation check.
	/// </summary>
	public List<int> cup_formation_limit;
	
	public TheGame game;

	/// <summary>
	/// Per-condition counts for the player's team, compared against cupCondition in IsLimitCheck.
	/// </summary>
	public Dictionary<int, int> nowUserCupCondition;

	public CupConditionInfo cupCondition;

	/// <summary>
	/// Writes zero through each setter rather than to the fields, so every originalValue key is
	/// created and matches its field. check_formation, cup_formation_limit and cupCondition are not
	/// reset here, so values from an earlier setup stay.
	/// </summary>
	public void _init_()
	{
		deck_cost = 0;
		nowCost = 0;
		nowMaxRarity = 0;
		nowBarcodeNum = 0;
		nowDuplicatedNum = 0;
		nowLegendNum = 0;
		nowNationalityNum = 0;
		nowFriendPlayerNum = 0;
		max_rarities = 0;
		min_barcode = 0;
		max_legend = 0;
		nationality = 0;
		nationality_foreigner = 0;
		max_duplicated_footballer = 0;
		max_friends = 0;
		award_footballer1 = 0;
		award_footballer2 = 0;
		rare7_legend_num = 0;
		rare6_legend_num = 0;
		rare5_legend_num = 0;
	}

	private void Start()
	{
	}

	/// <summary>
	/// _init_ runs before the setup call, so the limits loaded here stay.
	/// </summary>
	public void Init(TeamManager _teamManager)
	{
		teamManager = _teamManager;
		_init_();
		// teamSignUp takes precedence. When neither flag is set, only the zeroed values remain
		// until Update or IsLimitCheck loads limits.
		if (teamManager.teamSignUp)
		{
			SetUpParam();
		}
		else if (teamManager.teamLegend)
		{
			SetUpLegendMissionParam();
		}
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Loads the limits for the current matchType once the team is set up, then recomputes the cost
	/// passed to the cost label.
	/// </summary>
	public void Update()
	{
		if (teamManager == null)
		{
			return;
		}
		if (matchType == TheGame.MatchType.RepresentationGame)
		{
			// _cupData stays null while cup_schedule_id is 0 or the lookup fails, so this load is
			// retried on every Update until a schedule is found.
			if (_cupData == null && teamManager.teamSetUp)
			{
				SetUpParam();
			}
		}
		else if (matchType == TheGame.MatchType.NightRepresentationGame)
		{
			if (_nightCupData == null && teamManager.teamSetUp)
			{
				SetUpNightCupParam();
			}
		}
		else if (matchType == TheGame.MatchType.LegendMission && pLegendData == null && teamManager.teamSetUp)
		{
			SetUpLegendMissionParam();
		}
		// The shown cost is the player's team cost, unless the opposing team is on display; then
		// that team's cost replaces it.
		if (teamManager.playerTeam != null)
		{
			nowCost = teamManager.playerTeam.GetMaxRearityCost();
			if (teamManager.opposingTeam != null && teamManager.nowShowing == teamManager.opposingTeam)
			{
				nowCost = teamManager.opposingTeam.GetMaxRearityCost();
			}
		}
		// Runs even without a player team, passing whatever nowCost already holds.
		teamManager.SetupCostLabel(nowCost, deck_cost);
	}

	/// <summary>
	/// Reads the player's current counts and the limits of the cup for cup_schedule_id. It returns
	/// without changing anything if there is no player team or the id is 0. If the schedule is not
	/// found, the counters are still refreshed, deck_cost and max_rarities are 0 (no limit), and
	/// the other limits keep their previous values.
	/// </summary>
	private void SetUpParam()
	{
		if (teamManager.playerTeam == null)
		{
			return;
		}
		if (cup_schedule_id == 0)
		{
			return;
		}
		_cupData = CupScheduleDataManager.Get(cup_schedule_id);
		deck_cost = 0;
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		nowMaxRarity = teamManager.playerTeam.GetMaxRearity();
		max_rarities = 0;
		nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum();
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum();
		nowDuplicatedNum = teamManager.playerTeam.GetNowDuplicatedNum();
		nowUserCupCondition = teamManager.playerTeam.GetUserCupCondition();
		if (_cupData != null)
		{
			// Cup data also sets the award and rare-legend limits, which only IsLimitCheck reads.
			deck_cost = _cupData.deck_cost;
			max_rarities = _cupData.max_rarities;
			min_barcode = _cupData.min_barcode;
			nationality = _cupData.nationality;
			nationality_foreigner = _cupData.nationality_foreigner;
			max_legend = _cupData.max_legend;
			max_duplicated_footballer = _cupData.max_duplicated_footballer;
			max_friends = _cupData.max_friends;
			award_footballer1 = _cupData.award_footballer1;
			award_footballer2 = _cupData.award_footballer2;
			rare7_legend_num = _cupData.rare7_legend_num;
			rare6_legend_num = _cupData.rare6_legend_num;
			rare5_legend_num = _cupData.rare5_legend_num;
			// The nationality count is refreshed only when the cup requires a nationality;
			// otherwise nowNationalityNum keeps its last value.
			if (nationality > 0)
			{
				nowNationalityNum = teamManager.playerTeam.GetNationalityNum(nationality);
			}
			// The formation limit and extra conditions are looked up by cup number in the game
			// constants; cup 3, for example, reads CUP_FORMATION_LIMIT_3 and
			// CUP_CONDITION_LIMIT_3.
			string key = "CUP_FORMATION_LIMIT_" + _cupData.cup_number;
			SetupFormationLimit(key);
			cup_number = _cupData.cup_number;
			Debug.LogError(GameConstantDataManager.ContainsId("CUP_CONDITION_LIMIT_" + cup_number));
			// cupCondition is replaced only when the constant exists; otherwise a condition loaded
			// for an earlier cup stays in effect.
			if (GameConstantDataManager.ContainsId("CUP_CONDITION_LIMIT_" + cup_number))
			{
				string value = GameConstantDataManager.Get("CUP_CONDITION_LIMIT_" + cup_number).value;
				cupCondition = new CupConditionInfo(value);
			}
		}
		Debug.LogWarning("nowCost " + nowCost);
		Debug.LogWarning("deck_cost " + deck_cost);
		Debug.LogWarning("nowMaxRarity " + nowMaxRarity);
		Debug.LogWarning("max_rarities " + max_rarities);
		Debug.LogWarning("nowBarcodeNum " + nowBarcodeNum);
		Debug.LogWarning("min_barcode " + min_barcode);
		Debug.LogWarning("nowLegendNum " + nowLegendNum);
		Debug.LogWarning("max_legend " + max_legend);
		Debug.LogWarning("nowNationalityNum " + nowNationalityNum);
		Debug.LogWarning("nationality " + nationality);
		Debug.LogWarning("nationality_foreigner " + nationality_foreigner);
		Debug.LogWarning("nowDuplicatedNum " + nowDuplicatedNum);
		Debug.LogWarning("max_duplicated_footballer " + max_duplicated_footballer);
		Debug.LogWarning("cupCondition " + cupCondition);
		Debug.LogWarning("nowUserCupCondition " + nowUserCupCondition);
		Debug.LogWarning("max_friends " + max_friends);
		Debug.LogWarning("nowFriendPlayerNum " + nowFriendPlayerNum);
	}

	/// <summary>
	/// Night-cup version of SetUpParam. It refreshes the same counters, but from the night cup data
	/// it loads only the formation limit, max_legend and the condition set, keyed by
	/// disp_night_cup_number. Cost and rarity limits are left at 0, and the other limits keep
	/// whatever values they had.
	/// </summary>
	private void SetUpNightCupParam()
	{
		if (teamManager.playerTeam == null)
		{
			return;
		}
		if (cup_schedule_id == 0)
		{
			return;
		}
		_nightCupData = NightCupScheduleDataManager.Get(cup_schedule_id);
		deck_cost = 0;
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		nowMaxRarity = teamManager.playerTeam.GetMaxRearity();
		max_rarities = 0;
		nowBarcodeNum = teamManager.playerTeam.GetBarcodeFootBallerNum();
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		nowFriendPlayerNum = teamManager.playerTeam.GetFriendPlayerNum();
		nowDuplicatedNum = teamManager.playerTeam.GetNowDuplicatedNum();
		nowUserCupCondition = teamManager.playerTeam.GetUserCupCondition();
		if (_nightCupData != null)
		{
			string key = "NIGHT_CUP_FORMATION_LIMIT_" + _nightCupData.disp_night_cup_number;
			SetupFormationLimit(key);
		}
		if (_nightCupData != null)
		{
			max_legend = _nightCupData.max_legend;
		}
		if (_nightCupData != null)
		{
			cup_number = _nightCupData.disp_night_cup_number;
			Debug.LogError(GameConstantDataManager.ContainsId("NIGHT_CUP_CONDITION_LIMIT_" + cup_number));
			if (GameConstantDataManager.ContainsId("NIGHT_CUP_CONDITION_LIMIT_" + cup_number))
			{
				string value = GameConstantDataManager.Get("NIGHT_CUP_CONDITION_LIMIT_" + cup_number).value;
				cupCondition = new CupConditionInfo(value);
			}
		}
	}

	/// <summary>
	/// Parses the constant's comma-separated formation ids into cup_formation_limit. If the key is
	/// missing, the previous list is kept. A parse failure is logged and leaves the ids read before
	/// it, so "4,7,x" yields [4, 7].
	/// </summary>
	private void SetupFormationLimit(string key)
	{
		if (GameConstantDataManager.ContainsId(key))
		{
			Debug.LogError(GameConstantDataManager.ContainsId(key));
			string value = GameConstantDataManager.Get(key).value;
			string[] ids = value.Split(',');
			cup_formation_limit = new List<int>();
			try
			{
				foreach (string id in ids)
				{
					cup_formation_limit.Add(int.Parse(id));
				}
			}
			catch (System.Exception)
			{
				Debug.LogError("Fail to init restricted formation in cup");
			}
		}
	}

	/// <summary>
	/// Loads the current legend stage from LegendInfo and turns its four mission type ids into
	/// limits and display names. The legend and duplicate caps come from game constants, not from
	/// stage data.
	/// </summary>
	private void SetUpLegendMissionParam()
	{
		if (teamManager.playerTeam == null)
		{
			return;
		}
		InfoData = GameStateManager.LegendInfo.Value;
		pLegendData = LegendMissionsDataManager.GetStageData(InfoData.GetNowCircleId(), InfoData.stage_now);
		max_legend = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;
		max_duplicated_footballer = GameConstantDataManager.Get("MAX_DUPLICATED_FOOTBALLER").intValue;
		nowLegendNum = teamManager.playerTeam.GetLegendNum();
		nowDuplicatedNum = teamManager.playerTeam.GetNowDuplicatedNum();
		// mission_name is filled from index 0 without gaps. With missions 0, 1005, 0, 1135 the
		// names land in slots 0 and 1, and the other two stay empty in the condition message.
		int nameCount = 0;
		mission[0] = pLegendData.mission_type_id1;
		mission[1] = pLegendData.mission_type_id2;
		mission[2] = pLegendData.mission_type_id3;
		mission[3] = pLegendData.mission_type_id4;
		mission_name[0] = string.Empty;
		mission_name[1] = string.Empty;
		mission_name[2] = string.Empty;
		mission_name[3] = string.Empty;
		for (int i = 0; i < 4; i++)
		{
			// Mission data is fetched for every slot, including unused ids, but only ids inside
			// the two ranges use it.
			pMissionData[i] = LegendMissionTypesDataManager.GetData(mission[i]);
			if (mission[i] > 0 && mission[i] < MISSION_STAR)
			{
				// If a stage has several formation missions, the last one wins; deck_cost likewise
				// takes the last cost mission.
				check_formation = mission[i];
				mission_name[nameCount] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[i].text;
				nameCount++;
			}
			if (mission[i] > MISSION_STAR && mission[i] < MISSION_STAR_END)
			{
				deck_cost = mission[i] - MISSION_STAR;
				mission_name[nameCount] = LegendTextDataManager.Change("C_LEGEND_PIRIODO") + pMissionData[i].text;
				nameCount++;
			}
		}
		nowCost = teamManager.playerTeam.GetMaxRearityCost();
		max_rarities = 0;
		// A formation that differs from the saved team sets f_formation and copies the new id into
		// pTeamBackUp, which SaveLegendFormationId and callFormationSave later use.
		if (teamManager != null && teamManager.pTeamBackUp.formation_id != teamManager.change_formation_id)
		{
			Debug.Log("<color=led>teamManager.pTeamBackUp.formation_id = </color>" + teamManager.pTeamBackUp.formation_id);
			Debug.Log("<color=led>teamManager.change_formation_id = </color>" + teamManager.change_formation_id);
			f_formation = true;
			teamManager.pTeamBackUp.formation_id = teamManager.change_formation_id;
		}
	}

	/// <summary>
	/// Searches the owned footballers for a PC-type entry with this id and returns its pcData, or
	/// null when none matches or ownership data is not loaded.
	/// </summary>
	public PcFootballerData GetStockPlayer(int playerId)
	{
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData footballer in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if (footballer.footballer_type == OwnedFootballerType.Pc && footballer.footballer_id == playerId)
				{
					return footballer.pcData;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Fails with a warning when the award footballer id is set and the user already owns that
	/// footballer in stock; an id of 0 or below always passes.
	/// </summary>
	public bool IsChackAwardDialog(int award_footballer)
	{
		if (award_footballer > 0)
		{
			PcFootballerData stockPlayer = GetStockPlayer(award_footballer);
			if (stockPlayer != null)
			{
				string text = "C_CUP_STOCK_AWARD_FOOT_BALLER";
				text = string.Format(TextDataManager.Change(text), stockPlayer.name);
				DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
				{
				}, 0f, -1);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rule as IsChackAwardDialog, but it looks for the award footballer on the player's team
	/// and uses a different message. It passes when there is no player team.
	/// </summary>
	public bool IsFieldAwardDialog(int award_footballer)
	{
		if (award_footballer > 0)
		{
			string awardPlayerName = null;
			if (teamManager.playerTeam != null)
			{
				awardPlayerName = teamManager.playerTeam.GetAwardPlayerName(award_footballer);
			}
			if (awardPlayerName != null)
			{
				string text = "C_CUP_SIGN_UP_STOCK_AWARD_FOOT_BALLER";
				text = string.Format(TextDataManager.Change(text), awardPlayerName);
				DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
				{
				}, 0f, -1);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Runs every deck rule and returns false at the first broken one, after showing one dialog for
	/// it; true means all rules passed. The limits are reloaded first, so callers need not refresh
	/// them.
	/// </summary>
	public bool IsLimitCheck()
	{
		if (matchType == TheGame.MatchType.RepresentationGame)
		{
			SetUpParam();
		}
		else if (matchType == TheGame.MatchType.NightRepresentationGame)
		{
			SetUpNightCupParam();
		}
		else if (matchType == TheGame.MatchType.LegendMission)
		{
			SetUpLegendMissionParam();
		}
		// The checksum check can be switched off through the ENABLE_DECK_LIMIT_CHECKSUM game
		// constant, which defaults to enabled.
		if (Settings.Instance.IsEnableOnGameConstant("ENABLE_DECK_LIMIT_CHECKSUM", true) && !isValidData())
		{
			string text = "DECK_LIMIT_INVALID_MSG";
			text = TextDataManager.Change(text);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// A deck_cost of 0 means no cost limit; with a limit of 100, a team costing 105 fails.
		// Legend missions list all mission names in their own dialog instead of showing the cost
		// message.
		if (deck_cost > 0 && nowCost > deck_cost)
		{
			if (matchType == TheGame.MatchType.LegendMission)
			{
				GameObject original = Resources.Load("LegendMission/LegendDialog") as GameObject;
				GameObject gameObject = Object.Instantiate(original) as GameObject;
				string text = "C_LEGEND_MISSION_CONDITION";
				LegendDialog component = gameObject.GetComponent<LegendDialog>();
				text = string.Format(LegendTextDataManager.Change(text), mission_name[0], mission_name[1], mission_name[2], mission_name[3]);
				component.setTextLabel(text);
				component.setCallBack(null, null);
				component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
				// The locals are dropped before UnloadUnusedAssets so they hold no reference to
				// the loaded prefab; the instantiated dialog remains.
				original = null;
				gameObject = null;
				component = null;
				Resources.UnloadUnusedAssets();
			}
			else
			{
				string text = "C_TEAM_MESSAGE_COST_OVER";
				text = string.Format(TextDataManager.Change(text), deck_cost);
				DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
				{
				}, 0f, -1);
			}
			return false;
		}
		// A max_rarities of 0 means no rarity limit.
		if (max_rarities != 0 && nowMaxRarity > max_rarities)
		{
			string text = "C_TEAM_MESSAGE_RARITY_OVER";
			text = string.Format(TextDataManager.Change(text), max_rarities);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// A legend formation mission replaces the cup formation list; the cup list is checked only
		// when check_formation is 0.
		if (check_formation != 0)
		{
			if (check_formation != formation_id + MISSION_FORMATION)
			{
				GameObject original = Resources.Load("LegendMission/LegendDialog") as GameObject;
				GameObject gameObject = Object.Instantiate(original) as GameObject;
				string text = "C_LEGEND_MISSION_CONDITION";
				LegendDialog component = gameObject.GetComponent<LegendDialog>();
				text = string.Format(LegendTextDataManager.Change(text), mission_name[0], mission_name[1], mission_name[2], mission_name[3]);
				component.setTextLabel(text);
				component.setCallBack(null, null);
				component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
				original = null;
				gameObject = null;
				component = null;
				Resources.UnloadUnusedAssets();
				return false;
			}
		}
		else if (cup_formation_limit != null && cup_formation_limit.Count > 0 && !cup_formation_limit.Contains(teamManager.playerTeam.SelectedFormationID))
		{
			// A per-cup message such as C_CUP_FORMATION_NOT_CORRECT_3 is used when the text table
			// has it; otherwise the generic message is shown.
			string MessageId = "C_FORMATION_NOT_CORRECT";
			if (matchType == TheGame.MatchType.RepresentationGame && _cupData != null)
			{
				MessageId = "C_CUP_FORMATION_NOT_CORRECT_" + _cupData.cup_number;
			}
			else if (matchType == TheGame.MatchType.NightRepresentationGame && _nightCupData != null)
			{
				MessageId = "C_NIGHT_CUP_FORMATION_NOT_CORRECT_" + _nightCupData.disp_night_cup_number;
			}
			if (!TextDataManager.ContainsId(MessageId))
			{
				MessageId = "C_FORMATION_NOT_CORRECT";
			}
			MessageId = TextDataManager.Change(MessageId);
			DialogManager.Instance.CallAppliDialog(MessageId, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		if (limit_friendsPlayer >= 0 && nowFriendPlayerNum > limit_friendsPlayer)
		{
			string text = "C_TEAM_MESSAGE_FRIEND_OVER";
			text = string.Format(TextDataManager.Change(text), limit_friendsPlayer);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// This is a minimum: the team needs at least min_barcode barcode footballers, and 0 turns
		// the rule off.
		if (min_barcode > 0 && nowBarcodeNum < min_barcode)
		{
			string text = "C_TEAM_MESSAGE_BARCODE_LIMIT";
			text = string.Format(TextDataManager.Change(text), min_barcode);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// A max_duplicated_footballer of 0 turns the duplicate limit off.
		if (max_duplicated_footballer > 0 && nowDuplicatedNum > max_duplicated_footballer)
		{
			string text = "C_TEAM_MESSAGE_DUPLICATED_LIMIT";
			text = string.Format(TextDataManager.Change(text), max_duplicated_footballer);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// Unlike the other caps, this one has no zero guard, so a max_legend of 0 rejects any team
		// with a legend footballer.
		if (nowLegendNum > max_legend)
		{
			string text = "C_TEAM_MESSAGE_LEGEND_OVER";
			text = string.Format(TextDataManager.Change(text), max_legend);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// With nationality_foreigner 2, the team needs at least 9 players of the required
		// nationality. When foreigners are allowed, the message variant that also shows their
		// number is used.
		if (nationality > 0 && nowNationalityNum < STATING_MENBER_NUM - nationality_foreigner)
		{
			NationalityData nationalityData = NationalityDataManager.Get(nationality);
			string name = nationalityData.name;
			string text = "C_TEAM_MESSAGE_NATIONALITY_LIMIT";
			if (nationality_foreigner > 0)
			{
				text = "C_TEAM_MESSAGE_NATIONALITY_HELPER_LIMIT";
			}
			text = string.Format(TextDataManager.Change(text), name, nationality_foreigner);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		// In match mode, the award footballers must not already be owned in stock; otherwise they
		// must not be on the player team.
		if (match_mode)
		{
			if (!IsChackAwardDialog(award_footballer1))
			{
				return false;
			}
			if (!IsChackAwardDialog(award_footballer2))
			{
				return false;
			}
		}
		else
		{
			if (!IsFieldAwardDialog(award_footballer1))
			{
				return false;
			}
			if (!IsFieldAwardDialog(award_footballer2))
			{
				return false;
			}
		}
		// Rare-legend limits apply only in match mode; each compares the number of owned legend
		// footballers of that rarity with its limit.
		if (match_mode)
		{
			if (rare7_legend_num > 0 && !IsChackRareLegendDialog(7, rare7_legend_num))
			{
				return false;
			}
			if (rare6_legend_num > 0 && !IsChackRareLegendDialog(6, rare6_legend_num))
			{
				return false;
			}
			if (rare5_legend_num > 0 && !IsChackRareLegendDialog(5, rare5_legend_num))
			{
				return false;
			}
		}
		// Each cup condition checks the user's count for its key against min_number and
		// max_number. An out-of-range count keeps the loop going so every failure is logged, while
		// a missing key with a positive minimum stops the loop at once. A missing key with minimum
		// 0 passes.
		bool conditionsMet = true;
		if (cupCondition != null && cupCondition.cupConditionInfo != null && nowUserCupCondition != null)
		{
			foreach (KeyValuePair<int, CupConditionDetail> pair in cupCondition.cupConditionInfo)
			{
				if (nowUserCupCondition.ContainsKey(pair.Key))
				{
					// With min 2 and max 4, a count of 5 fails and a count of 2 passes.
					if (pair.Value.min_number > nowUserCupCondition[pair.Key] || pair.Value.max_number < nowUserCupCondition[pair.Key])
					{
						Debug.LogError(pair.Value.min_number + ":" + nowUserCupCondition[pair.Key] + ":" + pair.Value.max_number);
						conditionsMet = false;
					}
				}
				else if (pair.Value.min_number > 0)
				{
					Debug.Log("NO target condition " + pair.Key);
					conditionsMet = false;
					break;
				}
			}
			if (!conditionsMet)
			{
				// The failure text is chosen per cup number, with a separate key for night cups.
				string MessageId = "C_TEAM_MESSAGE_CUP_CONDITION_FAIL_" + cup_number;
				if (matchType == TheGame.MatchType.NightRepresentationGame)
				{
					MessageId = "C_TEAM_MESSAGE_NIGHT_CUP_CONDITION_FAIL_" + cup_number;
				}
				MessageId = string.Format(TextDataManager.Change(MessageId));
				DialogManager.Instance.CallAppliDialog(MessageId, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
				{
				}, 0f, -1);
			}
			Debug.LogError(conditionsMet);
			return conditionsMet;
		}
		// Reached when there is no cup condition set or no user condition data.
		return true;
	}

	/// <summary>
	/// Counts owned PC footballers with legend == 1 and the given rarity; returns 0 when ownership
	/// data is not loaded.
	/// </summary>
	public int GetRareFootballerNum(int rare)
	{
		int count = 0;
		if (GameStateManager.OwnedFootballerData.Value != null)
		{
			foreach (OwnedFootballerData footballer in GameStateManager.OwnedFootballerData.Value.Values)
			{
				if (footballer.footballer_type == OwnedFootballerType.Pc && footballer.pcData.legend == 1 && footballer.pcData.rarity_id == rare)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Fails once the owned count reaches the limit, so a limit of 2 with two owned rarity-7
	/// legends already fails.
	/// </summary>
	public bool IsChackRareLegendDialog(int rare, int legend_num)
	{
		int rareFootballerNum = GetRareFootballerNum(rare);
		if (rareFootballerNum >= legend_num)
		{
			string text = "C_CUP_STOCK_RARE_FOOT_BALLER";
			text = string.Format(TextDataManager.Change(text), rare, legend_num);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks the legend count against the MAX_LEGEND_FOOTBALLER constant, independent of
	/// max_legend and of the match type. nowLegendNum is written through its setter, so the
	/// checksum stays consistent.
	/// </summary>
	public bool IsLegendMaxCheck()
	{
		int maxLegendFootballer = GameConstantDataManager.Get("MAX_LEGEND_FOOTBALLER").intValue;
		if (teamManager.playerTeam != null)
		{
			nowLegendNum = teamManager.playerTeam.GetLegendNum();
		}
		if (nowLegendNum > maxLegendFootballer)
		{
			string text = "C_TEAM_MESSAGE_LEGEND_OVER";
			text = string.Format(TextDataManager.Change(text), maxLegendFootballer);
			DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate
			{
			}, 0f, -1);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true when no formation change is pending. Otherwise it opens a yes/no dialog and
	/// returns false; Yes calls callFormationSave and No calls callFormationSaveNo.
	/// </summary>
	public bool SaveLegendFormationId()
	{
		if (f_formation)
		{
			Debug.Log("<color=led>フォーメーションが変更されています¥nセーブしますか？</color>");
			GameObject original = Resources.Load("LegendMission/LegendDialog") as GameObject;
			GameObject gameObject = Object.Instantiate(original) as GameObject;
			string text = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION");
			LegendDialog component = gameObject.GetComponent<LegendDialog>();
			component.setTextLabel(text);
			component.setCallBack(callFormationSave, callFormationSaveNo);
			component.ELegendDialogButtonType = eLegendDialogButtonType.YESNO;
			original = null;
			gameObject = null;
			component = null;
			Resources.UnloadUnusedAssets();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sends pTeamBackUp to the server. LEGEND_NOT_PARTICIPATION shows the error dialog, and
	/// success stores the team locally and shows the confirmation. Both of these clear IsStartGame
	/// and return true; any other result returns false.
	/// </summary>
	public void callFormationSave()
	{
		Debug.Log("<color=cyan>callFormationSave</color>");
		new MessageSaveLegendUserTeam(delegate(Network.Message message)
		{
			MessageSaveLegendUserTeam messageSaveLegendUserTeam = (MessageSaveLegendUserTeam)message;
			if (messageSaveLegendUserTeam.status_Code == StatusCode.LEGEND_NOT_PARTICIPATION)
			{
				Debug.Log("<color=led>レジェンドミッション用チーム登録エラー</color>");
				ShowTheDialogueLegendFormationSaveError();
				GameStateManager.IsStartGame = false;
				return true;
			}
			if (message.IsSuccess)
			{
				Debug.Log("<color=lime>レジェンドミッション用チーム登録成功!</color>");
				Debug.Log("<color=lime>teamManager.pTeamBackUp.formation_id = </color>" + teamManager.pTeamBackUp.formation_id);
				GameStateManager.SaveLegendTeamData(teamManager.pTeamBackUp);
				ShowTheDialogueLegendFormationSave();
				GameStateManager.IsStartGame = false;
				return true;
			}
			return false;
		}, teamManager.pTeamBackUp).Send();
	}

	private void ShowTheDialogueLegendFormationSave()
	{
		GameObject original = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject gameObject = Object.Instantiate(original) as GameObject;
		string text = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_OK");
		LegendDialog component = gameObject.GetComponent<LegendDialog>();
		component.setTextLabel(text);
		component.setCallBack(null, null);
		component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		original = null;
		gameObject = null;
		component = null;
		Resources.UnloadUnusedAssets();
		// Clearing the flag lets the next SaveLegendFormationId call return true.
		f_formation = false;
	}

	private void ShowTheDialogueLegendFormationSaveError()
	{
		GameObject original = Resources.Load("LegendMission/LegendDialog") as GameObject;
		GameObject gameObject = Object.Instantiate(original) as GameObject;
		string text = LegendTextDataManager.Change("C_LEGEND_CHANGE_FORMATION_ERROR");
		LegendDialog component = gameObject.GetComponent<LegendDialog>();
		component.setTextLabel(text);
		component.setCallBack(null, null);
		component.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		original = null;
		gameObject = null;
		component = null;
		Resources.UnloadUnusedAssets();
		// The flag is cleared on error as well, so the next SaveLegendFormationId call returns
		// true without offering the save again.
		f_formation = false;
	}

	/// <summary>
	/// Declining the save leaves f_formation set and starts the match through the first TheGame
	/// found in the scene, if there is one.
	/// </summary>
	public void callFormationSaveNo()
	{
		game = (Object.FindObjectOfType(typeof(TheGame)) as TheGame);
		if (game != null)
		{
			Debug.Log("<color=red>game != null</color>");
			game.StartingGame();
		}
		else
		{
			Debug.Log("<color=red>game is null</color>");
		}
	}
}
