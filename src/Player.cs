/*
 * Base component for a player on the pitch, holding identity, levels, energy and three owned skill
 * slots. Every skill query goes through GetOwnedSkillData, which finds the slot whose logic skill
 * id matches and looks up the SkillData row keyed skill_id * 10 + level. The callers read ratio,
 * level, intensity or name from that row, and give 0 or an empty string when the skill is not
 * owned. The in-match ratio is scaled by remaining energy. Awake must run before any skill query
 * because it creates the slot table.
 */
using UnityEngine;

/// <summary>
/// 選手 (フィールドプレイヤー・GK) の共通部分。所持特技とその発動率・効果量を持つ。
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// 特技のロジック ID (マスターの logic_skill_id)。NULL は特技無し。
	/// 系統の基本特技は SkillCategory と同じ値。
	/// </summary>
	public enum SkillID
	{
		NULL = 0,
		Intercept = 1,
		Overlap = 2,
		KillerPass = 3,
		ControlShot = 4,
		SuperClear = 5,
		SuperSaving = 6,
		SuperHeader = 7,
		Dribbling = 8,
		PinpointCross = 9,
		Fantasista = 10,
		Chasing = 11,
		SpinlessShot = 12,
		OneOnOne = 13,
		StopPK = 14,
		MayaHead = 15,
		MayaClear = 16,
		Regista = 17,
		DirectShot = 18,
		CutInDribble = 19,
		DefenseCovering = 20,
		PunchingSave = 21,
		TechnicalKick = 22,
		PostPlay = 23,
		CutInShot = 24,
		Sprint = 25,
		SuperShoot = 27,
		PowerHeader = 28,
		Shooting = 29,
		CrossBonus = 30,
		TechnicalPass = 31,
		Sp_Top = 32,
		Sp_MayaHead2 = 33,
		CounterAttack = 34,
		OVERLAP_YOSHIDA_MAYA = 35,
		DriveRun = 36,
		CrossAccuracy = 37,
		ChasingInBackPass = 38,
	}

	/// <summary>
	/// ポジションの区分。値はアイコンの番号。
	/// </summary>
	public enum category
	{
		None = 0,
		FW = 1,
		MF = 2,
		DF = 3,
		GK = 4,
	}

	/// <summary>
	/// 所持特技。[枠 0-2, 0:skill_id 1:level 2:logic_skill_id]
	/// </summary>
	public class OwnedSkill
	{
		public const int SLOT_NUM = 3;

		int[,] values = new int[SLOT_NUM, 3];

		public int this[int slot, int field] {
			get { return values[slot, field]; }
			set { values[slot, field] = value; }
		}
	}

	public const float MAX_ENERGY = 100f;

	public int id;					// 選手マスターの ID (0 は空き)
	public long NumberInTheClub;	// 所持選手 ID
	public int positionID;
	public int startingListIndex;
	public Team hisTeam;
	public int CurrentLevel;
	public int MaxLevel;
	public int AllocatablePt;
	public OwnedFootballerType footballer_type;
	public int nationalityID;
	public string Name;
	public int positionCategory;
	public OwnedSkill ownedSkill;
	public float Energy;
	public int GainedExp;			// 試合で得た経験値

	protected void Awake()
	{
		ownedSkill = new OwnedSkill();
		// Each player starts at full energy, which gives a skill ratio multiplier of 1.
		Energy = MAX_ENERGY;
	}

	/// <summary>
	/// 選択を解除する。
	/// </summary>
	public void NotSelected()
	{
	}

	/// <summary>
	/// 所持している特技のマスター。持っていなければ null。
	/// </summary>
	static SkillData GetOwnedSkillData(SkillID logicSkillId, OwnedSkill ownedSkill)
	{
		for (int i = 0; i < OwnedSkill.SLOT_NUM; i++) {
			// The NULL check stops an empty slot (logic id 0) from matching a request for no
			// skill. The first matching slot wins.
			if (logicSkillId != SkillID.NULL && ownedSkill[i, 2] == (int)logicSkillId) {
				// Key example: skill_id 12 at level 3 looks up row 123.
				return DataBase.ManagerBase<SkillDataManager, SkillData>.Get(ownedSkill[i, 0] * 10 + ownedSkill[i, 1]);
			}
		}
		return null;
	}

	/// <summary>
	/// 所持特技の発動率 (%)。持っていなければ 0。
	/// </summary>
	public static int GetSkillUseRatioByLogicID(SkillID logicSkillId, OwnedSkill ownedSkill)
	{
		SkillData data = GetOwnedSkillData(logicSkillId, ownedSkill);
		return data != null ? data.ratio : 0;
	}

	/// <summary>
	/// 試合中の発動率。体力が減ると下がる。
	/// </summary>
	public int GetSkillUseRatioByLogicID(SkillID logicSkillId)
	{
		// Example: ratio 40 at energy 50 gives 40 * 0.5 = 20. The cast truncates, so 45 * 0.5 =
		// 22.5 becomes 22.
		return (int)(GetSkillUseRatioByLogicID(logicSkillId, ownedSkill) * GetSkillRatioMutiplier());
	}

	public float GetSkillRatioMutiplier()
	{
		// Full energy gives 1 and half energy gives 0.5.
		return Energy / MAX_ENERGY;
	}

	public bool CanUseSkill()
	{
		return Energy > 0;
	}

	public int GetSkillLevelByLogicID(SkillID logicSkillId)
	{
		SkillData data = GetOwnedSkillData(logicSkillId, ownedSkill);
		return data != null ? data.level : 0;
	}

	public int GetSkillIntensityByLogicID(SkillID logicSkillId)
	{
		SkillData data = GetOwnedSkillData(logicSkillId, ownedSkill);
		return data != null ? data.intensity : 0;
	}

	/// <summary>
	/// 効果量に intensityPercent (%) を掛けたもの。
	/// </summary>
	public int GetSkillIntensityByLogicID(SkillID logicSkillId, int intensityPercent)
	{
		// Integer math multiplies first and then divides: intensity 30 at 50 percent gives 1500 /
		// 100 = 15, and any remainder is dropped.
		return GetSkillIntensityByLogicID(logicSkillId) * intensityPercent / 100;
	}

	/// <summary>
	/// 基本特技の系統での割合を掛けた効果量。
	/// </summary>
	public int GetSkillIntensityByLogicID(SkillID baseLogicSkillId, SkillID logicSkillId)
	{
		// The percentage comes from FinishPatternUtil for the base and derived skill pair, and it
		// scales the derived skill's own intensity.
		return GetSkillIntensityByLogicID(logicSkillId, FinishPatternUtil.GetIntensityRatio(baseLogicSkillId, logicSkillId));
	}

	public string GetSkillNameByLogicID(SkillID logicSkillId)
	{
		SkillData data = GetOwnedSkillData(logicSkillId, ownedSkill);
		return data != null ? data.name : "";
	}
}
