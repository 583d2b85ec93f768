/*
 * Builds a team's player objects from a lineup and the owned-footballer table, and holds them in
 * slots for the pitch, goalkeeper, bench and reserves. Setup must run first, because it fills
 * formationID, footballerData and the slot arrays that most other members read. CreatePlayer turns
 * each owned entry into a child GameObject with a GoalKeeper or FieldPlayer component. It also
 * removes the entry from a shared list, so whatever is left over becomes the reserves. Formation
 * changes, captain moves and nationality counts then work on these slots, and the counting helpers
 * map each object back to its owned data through NumberInTheClub.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チーム。ピッチ (枠 0-9)・GK・控え・リザーブの選手と、フィニッシュパターンで選手を選ぶ役割を持つ。
/// </summary>
public class Team : MonoBehaviour
{
	/// <summary>
	/// roleIndex の役割
	/// </summary>
	public enum Roles
	{
		Post = 6,
		LastLine = 13,
		All = 20,
	}

	/// <summary>
	/// 同じ国籍の最多人数とその国籍
	/// </summary>
	public class MaxNationality
	{
		public int num;
		public int nationarityID;
	}

	/// <summary>
	/// Ten pitch slots. Setup gives the player in slot i position ID i.
	/// </summary>
	public GameObject[] fieldPlayers = new GameObject[10];
	public GameObject[] subPlayers = new GameObject[TeamManager.SUB_PLAYER_NUM];
	/// <summary>
	/// Replaced in Setup by an array sized to the owned footballers that were not placed on the
	/// pitch, in goal or on the bench.
	/// </summary>
	public GameObject[] reserves = new GameObject[0];
	public GameObject goalKeeper;
	public int[][] roleIndex;

	/// <summary>
	/// These are owned IDs (NumberInTheClub), not master footballer IDs.
	/// </summary>
	public long? captainPlayerID;
	public Player.category captainPositionCategory;
	public long? starPlayerID;

	int formationID;
	// Setup で受けた所持選手 (ユーザーの所持選手に無いものはフレンドの選手)
	Dictionary<long, OwnedFootballerData> footballerData;
	// 試合開始時に控えにいた選手 (スーパーサブ)
	List<long> superSubList = new List<long>();

	/// <summary>
	/// チーム編成と所持選手から選手を作り、ポジションボーナスを計算する。
	/// </summary>
	public void Setup(TeamData teamData, Dictionary<long, OwnedFootballerData> footballers)
	{
		formationID = teamData.formation_id;
		footballerData = footballers;
		roleIndex = Formation.GetRoleIndex(formationID);
		captainPlayerID = teamData.captain_user_footballer_id;
		starPlayerID = teamData.star_player_user_footballer_id;

		// Working copy of every owned entry. teamData.fieldPlayers needs at least ten IDs, and
		// every ID must be a key of footballers, or the lookup throws.
		var others = new List<OwnedFootballerData>(footballers.Values);
		for (int i = 0; i < fieldPlayers.Length; i++) {
			fieldPlayers[i] = CreatePlayer(footballers[teamData.fieldPlayers[i]], i, others);
		}
		// Position ID -1 gives a GoalKeeper component whatever the footballer's listed position.
		goalKeeper = CreatePlayer(footballers[teamData.goalKeeper], -1, others);
		// The loop is bounded by both arrays. With three bench IDs, only slots 0-2 are filled and
		// slots 3-4 stay null.
		for (int i = 0; i < subPlayers.Length && i < teamData.subPlayers.Length; i++) {
			subPlayers[i] = CreatePlayer(footballers[teamData.subPlayers[i]], PlayerPositionLabel.INDEX_START_BENCH + i, others);
			// Records the owned IDs of the starting bench, so isSuperSubList can later tell who
			// began there.
			superSubList.Add(teamData.subPlayers[i]);
		}
		// The array is sized before the loop. Each CreatePlayer call removes others[0], so index 0
		// is always the next unused entry. For example, 20 owned entries with 16 distinct ones
		// placed give four reserves at INDEX_START_RESERVER + 0..3.
		reserves = new GameObject[others.Count];
		for (int i = 0; i < reserves.Length; i++) {
			reserves[i] = CreatePlayer(others[0], PlayerPositionLabel.INDEX_START_RESERVER + i, others);
		}

		SetCaptainCategory();

		FieldPlayer.InitCoachSys();
		MaxNationality maxNationality = GetMaxNationalityNum();
		FieldPlayer.checkNationalityBonus(maxNationality.num, maxNationality.nationarityID);
		foreach (FieldPlayer fp in GetComponentsInChildren<FieldPlayer>()) {
			fp.Positioning();
		}
	}

	/// <summary>
	/// 選手を作る。GK (ピッチ外で GK のものも) は GoalKeeper、他は FieldPlayer。
	/// </summary>
	GameObject CreatePlayer(OwnedFootballerData data, int positionID, List<OwnedFootballerData> others)
	{
		// Removing the entry here is what leaves only unplaced footballers for the reserves. An
		// entry that was already removed is simply not found again.
		others.Remove(data);
		var go = new GameObject(data.commonData.name);
		go.transform.parent = transform;
		Player player;
		// A negative position means the goalkeeper slot. A GK footballer placed anywhere else also
		// gets a GoalKeeper component.
		if (positionID < 0 || data.commonData.position_id == FootballerPositionType.GK) {
			GoalKeeper keeper = go.AddComponent<GoalKeeper>();
			keeper.Defense = data.dynamicData.defense;
			keeper.Toughness = data.dynamicData.toughness;
			// The keeper's Jump comes from heading and its Saving from control.
			keeper.Jump = data.dynamicData.heading;
			keeper.Saving = data.dynamicData.control;
			player = keeper;
		}
		else {
			FieldPlayer fp = go.AddComponent<FieldPlayer>();
			fp.formationID = formationID;
			fp.ShotPower = data.dynamicData.kick;
			fp.Header = data.dynamicData.heading;
			fp.Speed = data.dynamicData.speed;
			fp.Toughness = data.dynamicData.toughness;
			fp.Agility = data.dynamicData.finish;
			fp.Assist = data.dynamicData.assist;
			fp.Control = data.dynamicData.control;
			fp.Defense = data.dynamicData.defense;
			fp.Tactics = data.dynamicData.strategy;
			fp.Stamina = data.dynamicData.stamina;
			fp.AllocatablePt = data.bonus_point;
			// 改ざん検査の控え: 0 は合計、共通は ShotPower, Header, Speed, Toughness, Agility, Assist, Control, Defense, Tactics, Stamina の順の今の値、専用は未振り分けのポイント
			int[] common = { 0, fp.ShotPower, fp.Header, fp.Speed, fp.Toughness, fp.Agility, fp.Assist, fp.Control, fp.Defense, fp.Tactics, fp.Stamina };
			// Slot 0 becomes the sum of the ten stats, so ten stats of 50 each give 500.
			for (int i = 1; i < common.Length; i++) {
				common[0] += common[i];
			}
			// Two copies of the same unallocated points, e.g. {3, 3}.
			int[] owned = { fp.AllocatablePt, fp.AllocatablePt };
			fp.commonAbilities = common;
			fp.ownedAbilities = owned;
			player = fp;
		}
		// id is the master footballer ID, while NumberInTheClub is the owned ID that the captain
		// checks and saving use.
		player.id = data.footballer_id;
		player.NumberInTheClub = data.id;
		player.positionID = positionID;
		player.startingListIndex = positionID;
		player.hisTeam = this;
		player.CurrentLevel = data.level;
		player.MaxLevel = data.levelMax;
		player.footballer_type = data.footballer_type;
		player.nationalityID = data.commonData.nationality_id;
		player.Name = data.commonData.name;
		player.positionCategory = (int)data.commonData.position_id;
		// Skill IDs use SkillData's key, skill_id * 10 + level, so 123 is skill 12 at level 3. A
		// missing row leaves that ownedSkill row unset.
		int[] skillIds = { data.skill_id1, data.skill_id2, data.skill_id3 };
		for (int i = 0; i < skillIds.Length; i++) {
			SkillData skill = SkillDataManager.Get(skillIds[i]);
			if (skill != null) {
				player.ownedSkill[i, 0] = skill.skill_id;
				player.ownedSkill[i, 1] = skill.level;
				player.ownedSkill[i, 2] = skill.logic_skill_id;
			}
		}
		return go;
	}

	/// <summary>
	/// キャプテンのいる枠の、今のフォーメーションでのポジション区分にする。
	/// </summary>
	void SetCaptainCategory()
	{
		// A captain on the bench, in reserve or absent leaves the category as None. A match in the
		// goalkeeper slot overrides any pitch match with GK.
		captainPositionCategory = Player.category.None;
		for (int i = 0; i < fieldPlayers.Length; i++) {
			if (fieldPlayers[i].GetComponent<Player>().NumberInTheClub == captainPlayerID) {
				captainPositionCategory = Formation.GetPositionType(formationID, i);
			}
		}
		if (goalKeeper.GetComponent<Player>().NumberInTheClub == captainPlayerID) {
			captainPositionCategory = Player.category.GK;
		}
	}

	/// <summary>
	/// 入れ替える二人 (入れ替え前) のうちキャプテンが移る先のポジション区分にする。
	/// </summary>
	public void setCaptainCategory(FieldPlayer player, FieldPlayer other)
	{
		// Must be called before the positionIDs are swapped, since the captain takes the category
		// of the other player's current slot. If neither player is the captain, nothing changes.
		if (player.NumberInTheClub == captainPlayerID) {
			captainPositionCategory = Formation.GetPositionType(formationID, other.positionID);
		}
		else if (other.NumberInTheClub == captainPlayerID) {
			captainPositionCategory = Formation.GetPositionType(formationID, player.positionID);
		}
	}

	/// <summary>
	/// 枠の選手がキャプテンか (入れ替えるとキャプテンの位置が変わる)。
	/// </summary>
	public bool isChangerCaptian(int slot)
	{
		return fieldPlayers[slot].GetComponent<Player>().NumberInTheClub == captainPlayerID;
	}

	public bool isSuperSubList(long id)
	{
		// Takes an owned ID. The list is fixed in Setup, so later substitutions do not change it.
		return superSubList.Contains(id);
	}

	public MaxNationality GetMaxNationalityNum()
	{
		return GetMaxNationalityNum(0, null);
	}

	/// <summary>
	/// ピッチの選手と GK で同じ国籍の最多人数。player を渡すと、その選手を枠 slot に置いた (元の枠とは入れ替えた) として数える。
	/// </summary>
	public MaxNationality GetMaxNationalityNum(int slot, FieldPlayer player)
	{
		var players = new List<Player>();
		foreach (GameObject go in fieldPlayers) {
			players.Add(go.GetComponent<Player>());
		}
		if (player != null) {
			// If player already stands in another slot, that slot's occupant moves there; if
			// player comes from off the pitch, the occupant is dropped. For example, moving slot
			// 7's player into slot 2 puts slot 2's player in slot 7.
			int from = players.IndexOf(player);
			if (from >= 0) {
				players[from] = players[slot];
			}
			players[slot] = player;
		}
		// The goalkeeper is added after the swap, so eleven players are counted and the goalkeeper
		// never moves.
		players.Add(goalKeeper.GetComponent<Player>());

		var counts = new Dictionary<int, int>();
		MaxNationality max = new MaxNationality();
		foreach (Player p in players) {
			int count;
			counts.TryGetValue(p.nationalityID, out count);
			counts[p.nationalityID] = ++count;
			// The strict comparison keeps the first nationality to reach a count, so the sequence
			// A, B, A, B gives A with 2.
			if (count > max.num) {
				max.num = count;
				max.nationarityID = p.nationalityID;
			}
		}
		return max;
	}

	/// <summary>
	/// 編成をユーザーのチームデータに書く。
	/// </summary>
	public void SaveUserTeamData()
	{
		// Writes into the shared TeamData object itself, and a null captain or star player is
		// stored as 0.
		TeamData teamData = GameStateManager.TeamData.Value;
		teamData.fieldPlayers = IdsOf(fieldPlayers);
		teamData.subPlayers = IdsOf(subPlayers);
		teamData.goalKeeper = goalKeeper.GetComponent<Player>().NumberInTheClub;
		teamData.captain_user_footballer_id = captainPlayerID ?? 0;
		teamData.star_player_user_footballer_id = starPlayerID ?? 0;
	}

	static long[] IdsOf(GameObject[] players)
	{
		long[] ids = new long[players.Length];
		for (int i = 0; i < players.Length; i++) {
			ids[i] = players[i].GetComponent<Player>().NumberInTheClub;
		}
		return ids;
	}

	/// <summary>
	/// 選んでいるフォーメーション。変えるとピッチの選手のポジションボーナスを計算し直す。
	/// </summary>
	public int SelectedFormationID {
		get { return formationID; }
		// roleIndex and the captain category are refreshed before the players reposition. Every
		// FieldPlayer child found, bench and reserves included, gets the new formation.
		set {
			formationID = value;
			roleIndex = Formation.GetRoleIndex(formationID);
			SetCaptainCategory();
			foreach (FieldPlayer fp in GetComponentsInChildren<FieldPlayer>()) {
				fp.formationID = formationID;
				fp.Positioning();
			}
		}
	}

	/// <summary>
	/// 登録選手 (ピッチ・GK・控え) の所持選手データ。
	/// </summary>
	List<OwnedFootballerData> GetMembers(bool withSub)
	{
		// Members are ordered pitch, then goalkeeper, then bench. Empty bench slots are skipped,
		// and each object is mapped back to its owned data by NumberInTheClub.
		var members = new List<OwnedFootballerData>();
		var players = new List<GameObject>(fieldPlayers);
		players.Add(goalKeeper);
		if (withSub) {
			players.AddRange(subPlayers);
		}
		foreach (GameObject go in players) {
			if (go != null) {
				members.Add(footballerData[go.GetComponent<Player>().NumberInTheClub]);
			}
		}
		return members;
	}

	/// <summary>
	/// レア度。PC 選手は選手マスター、バーコード選手は共通項目から。
	/// </summary>
	static int GetRarity(OwnedFootballerData data)
	{
		return data.footballer_type == OwnedFootballerType.Pc ? data.pcData.rarity_id : data.commonData.rarity_id;
	}

	/// <summary>
	/// デッキコスト: 登録選手のレア度の合計。
	/// </summary>
	public int GetMaxRearityCost()
	{
		// For example, members of rarity 3, 3 and 5 give a cost of 11.
		int cost = 0;
		foreach (OwnedFootballerData data in GetMembers(true)) {
			cost += GetRarity(data);
		}
		return cost;
	}

	/// <summary>
	/// 登録選手の最高レア度。
	/// </summary>
	public int GetMaxRearity()
	{
		int max = 0;
		foreach (OwnedFootballerData data in GetMembers(true)) {
			max = Mathf.Max(max, GetRarity(data));
		}
		return max;
	}

	public int GetBarcodeFootBallerNum()
	{
		int count = 0;
		foreach (OwnedFootballerData data in GetMembers(true)) {
			if (data.footballer_type == OwnedFootballerType.Barcode) {
				count++;
			}
		}
		return count;
	}

	public int GetLegendNum()
	{
		int count = 0;
		foreach (OwnedFootballerData data in GetMembers(true)) {
			if (data.footballer_type == OwnedFootballerType.Pc && data.pcData.legend == 1) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// ユーザーの所持選手でない登録選手 (フレンドの選手) の数。
	/// </summary>
	public int GetFriendPlayerNum()
	{
		int count = 0;
		foreach (OwnedFootballerData data in GetMembers(true)) {
			// Checked against the user's own owned table, not the dictionary given to Setup, which
			// also holds friend entries.
			if (!GameStateManager.OwnedFootballerData.Value.ContainsKey(data.id)) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 同じ選手 (種類と選手 ID が同じ) が重なっている数: 二人目以降を数える。
	/// </summary>
	public int GetNowDuplicatedNum()
	{
		int count = 0;
		var seen = new List<string>();
		foreach (OwnedFootballerData data in GetMembers(true)) {
			// Type and master ID together form the key, so a PC and a barcode footballer with the
			// same ID are not duplicates. Three copies of one footballer count as 2.
			string key = data.footballer_type + ":" + data.footballer_id;
			if (seen.Contains(key)) {
				count++;
			}
			seen.Add(key);
		}
		return count;
	}

	/// <summary>
	/// カップ戦の条件で数えるもの: レア度ごとの登録選手の数。
	/// </summary>
	public Dictionary<int, int> GetUserCupCondition()
	{
		var condition = new Dictionary<int, int>();
		foreach (OwnedFootballerData data in GetMembers(true)) {
			int count;
			// Keyed by rarity, so rarities 3, 3 and 5 give {3: 2, 5: 1}.
			condition.TryGetValue(GetRarity(data), out count);
			condition[GetRarity(data)] = count + 1;
		}
		return condition;
	}

	/// <summary>
	/// 先発 (ピッチと GK) のうち国籍 nationality の選手の数。
	/// </summary>
	public int GetNationalityNum(int nationality)
	{
		int count = 0;
		// The bench is excluded, and nationality is read from the owned data rather than from the
		// Player component.
		foreach (OwnedFootballerData data in GetMembers(false)) {
			if (data.commonData.nationality_id == nationality) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 選手 ID footballerId の PC 選手が先発にいればその名前、いなければ null。
	/// </summary>
	public string GetAwardPlayerName(int footballerId)
	{
		foreach (OwnedFootballerData data in GetMembers(false)) {
			if (data.footballer_type == OwnedFootballerType.Pc && data.footballer_id == footballerId) {
				return data.commonData.name;
			}
		}
		return null;
	}
}
