/*
 * Declares the enums and delegates that a finish pattern uses to describe an attack, its outcome
 * and the skills involved, along with static helpers that read skill master data. The helpers look
 * up the skill type rows or group rows for a category and skip any excluded IDs. They score each
 * row with a supplied function, such as the player's use ratio or skill level, and drop rows that
 * score zero. The remaining rows are sorted by priority and then by score into an SKillSet.
 * Callers read the set's first entry or walk it by index, and each accessor returns a neutral
 * default when the set is null or the index is out of range.
 */
using UnityEngine;
using System.Linq;
using System;

public partial class FinishPattern : MonoBehaviour
{
    public enum Result
    {
        InitiateFailed,		//ゴール死
        AssistFailed,		//ゴール死
        KeeperCaughtLastPass,
        ShotFailed,
        ShotSaved,
        Goaled,
        Fauled,				//反則
        Offside,			//オフサイド
    }
    public enum Side
    {
        Left,
        Right,
        Center
    }
    private enum CutInOrRetreat
    {
        No,
        CutInDribble,
        Retreat
    }
    public enum AttackingProcess
    {
        Start,
        Initiate,
        Attacking,
        LastPass,
        Receiving,
        Shot,
        Failed
    }
    public enum ShotType
    {
        Kick,
        Head,
        DiveToCross,
        DivingHead,
        DirectShot,
        ControlShot,
        Counter,
        KickOrHead,
        FreeKick,
        PK,
        OneOnOne,
        ShortRangeFK,
        /// <summary>
        /// None is set to -1 so that it stays apart from the other values, which count up from
        /// zero.
        /// </summary>
        None = -1
    }
    // 特技/選手面のリファレンスのためのクラス
    [Serializable]
    public class PlayerUsedBaseSkill
    {
        public Player.SkillID initiaterUsedSkill_base;
        public Player.SkillID initiaterOpponentSkill_base;

        public Player.SkillID lastPasserUsedSkill_base;
        public Player.SkillID lastPasserSecondSkill_base;
        public Player.SkillID lastPasserOponentSkill_base;

        public Player.SkillID shooterUsedSkill_base;
        public Player.SkillID shooterSecondSkill_base;
        public Player.SkillID shooterThirdSkill_base;
        public Player.SkillID shooterOpponentSkill_base;

        public Player.SkillID sideBackSecondSprint_base;
        public Player.SkillID sideBackSkillInCutInShotScene_base;

        public Player.SkillID keeperSkill_base;

        public Player.SkillID[] exInitiatorUsedSkills_base;
        public Player.SkillID[] exLastPasserUsedSkills_base;
    }
    /// <summary>
    /// Both parameters are passed by reference, so an implementation adjusts the caller's values in
    /// place.
    /// </summary>
    public delegate void PlayerParamReferer(ref int offenseParam, ref int defenseParam);
    /// <summary>
    /// Fills the offence and defence values for an attacker against a defender and returns a bool.
    /// The shot type is passed by reference so an implementation can change it.
    /// </summary>
    public delegate bool PlayerParamSetter(FieldPlayer attacker, FieldPlayer defender, out int offenseParam, out int defenseParam, ref ShotType shotType);
    /// <summary>
    /// Goalkeeper counterpart of PlayerParamSetter, with any Player as the attacker.
    /// </summary>
    public delegate bool PlayerParamSetterGk(Player attacker, GoalKeeper kepper, out int offenseParam, out int defenseParam, ref ShotType shotType);
    public enum UseSkillIndex
    {
        InitiaterUsedSkill,
        InitiaterOpponentSkill,
        LastPasserUsedSkill,
        LastPasserSecondSkill,
        LastPasserOpponentSkill,
        ShooterUsedSkill,
        ShooterSecondSkill,
        ShooterThirdSkill,
        ShooterOpponentSkill,
        KeeperSkill,
        SideBackSkillInCutInShotScene,
        SideBackSecondSprint,
        All,
    }
}
public static class FinishPatternUtil
{
    /// <summary>
    /// Neutral intensity percentage, returned whenever no type data row supplies one.
    /// </summary>
    public static readonly int BASE_INTENSITY_RATIO = 100;

    /// <summary>
    /// Resolves the category of the given base skill, then collects the player's skills in that
    /// category that have a positive use ratio, leaving out the excluded IDs. The result is ordered
    /// by priority and then by ratio, and the method returns whether any skill was found.
    /// </summary>
    public static bool GetHigherSkillRatios(out SKillSet skillSet, Player player, Player.SkillID baseLogicSkillId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        SkillCategory categoryId = SkillTypeDataManager.GetSkillCategory((int)baseLogicSkillId);
        skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillUseRatioByLogicID));

        return skillSet.IsExist;
    }
    /// <summary>
    /// Same lookup as GetHigherSkillRatios, but each skill is scored by the player's level in it
    /// instead of its use ratio.
    /// </summary>
    public static bool GetHigherSkillLevels(out SKillSet skillSet, Player player, Player.SkillID baseLogicSkillId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        SkillCategory categoryId = SkillTypeDataManager.GetSkillCategory((int)baseLogicSkillId);
        skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillLevelByLogicID));

        return skillSet.IsExist;
    }
    public static bool IsEqualSkillCategory(Player.SkillID baseLogicSkillId, Player.SkillID logicSkillId)
    {
        // True when logicSkillId appears in the base skill's type data. A null lookup result makes
        // IsContain catch the exception and return false.
        SkillTypeData[] typeData = SkillTypeDataManager.GetDataByLogicSkillId((int)baseLogicSkillId);
        return typeData.IsContain((int)logicSkillId);
    }
    /// <summary>
    /// Example: GetIntensityRatio(X) looks for X in X's own type data and returns that row's
    /// intensity_percent. If the data or the row is missing, it returns 100.
    /// </summary>
    public static int GetIntensityRatio(Player.SkillID baseLogicSkillId, Player.SkillID logicSkillId = 0)
    {
        int intensityRatio = BASE_INTENSITY_RATIO;
        // Zero means no variant was given, so the base skill's own row is used.
        if (logicSkillId == 0) logicSkillId = baseLogicSkillId;

        SkillTypeData[] typeData = SkillTypeDataManager.GetDataByLogicSkillId((int)baseLogicSkillId);
        if (typeData != null)
        {
            SkillTypeData data = typeData.FirstOrDefault(dto => dto.logic_skill_id == (int)logicSkillId);
            if (data != null)
            {
                intensityRatio = data.intensity_percent;
            }
        }
        return intensityRatio;
    }
    #region Group
    public static bool GetHigherSkillRatiosInGroup(out SKillSet skillSet, Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillUseRatioByLogicID));

        return skillSet.IsExist;
    }
    public static bool GetHigherSkillLevelsInGroup(out SKillSet skillSet, Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, player.GetSkillLevelByLogicID));

        return skillSet.IsExist;
    }
    public static bool GetSkillSetInGroup(out SKillSet skillSet, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        // With no scoring function, every group row is kept with a value of 0, so the set lists
        // the whole group minus the exclusions, ordered by priority.
        skillSet = new SKillSet(GetHigherSkillValues(categoryId, exceptedLogicSkillIds, null));

        return skillSet.IsExist;
    }
    /// <summary>
    /// Sums the use ratios of each group skill the player holds with a positive ratio. For example,
    /// ratios of 30, 0 and 20 give 50, and an empty or missing group gives 0.
    /// </summary>
    public static int GetTotalRatioInGroup(Player player, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        int totalRatio = 0;

        SKillSet skillSet;
        if (GetHigherSkillRatiosInGroup(out skillSet, player, categoryId, exceptedLogicSkillIds))
        {
            for (int i = 0; i < skillSet.Count; i++)
            {
                totalRatio += skillSet.Values(i);
            }
        }
        return totalRatio;
    }
    public static int GetTotalRatioInGroup(Player.OwnedSkill ownedSkills, SkillGroupCategory categoryId, params Player.SkillID[] exceptedLogicSkillIds)
    {
        int totalRatio = 0;

        // Same sum, but the ratios are read from the given owned-skill data through the static
        // lookup rather than from a Player instance.
        SKillSet skillSet = new SKillSet(
            GetHigherSkillValues(
                    categoryId
                    , exceptedLogicSkillIds
                    , logicSkillId => Player.GetSkillUseRatioByLogicID(logicSkillId, ownedSkills)
                )
            );
        if (skillSet.IsExist)
        {
            for (int i = 0; i < skillSet.Count; i++)
            {
                totalRatio += skillSet.Values(i);
            }
        }
        return totalRatio;
    }
    public static Player.SkillID GetBaseLogicSkillIdInGroup(SkillGroupCategory categoryId, Player.SkillID logicSkillId)
    {
        SkillGroupData[] skillGroupData = SkillGroupDataManager.GetDataByCategoryId(categoryId, null);
        if (skillGroupData == null)
        {
            return Player.SkillID.NULL;
        }

        // Picks the first group row that is a base skill and whose type data contains
        // logicSkillId, which yields the base skill that the given ID falls under.
        SkillGroupData baseData = skillGroupData.FirstOrDefault(dto => { return SkillTypeDataManager.IsBaseSkill(dto.logic_skill_id) ? IsEqualSkillCategory((Player.SkillID)dto.logic_skill_id, logicSkillId) : false; });
        if (baseData != null)
        {
            return (Player.SkillID)baseData.logic_skill_id;
        }
        return Player.SkillID.NULL;
    }
    #endregion // Group


    /// <summary>
    /// Extension method that returns true when selfPattern equals any of compPatterns. An empty
    /// argument list gives false.
    /// </summary>
    public static bool IsEqual(this Formation.FinishPattern selfPattern, params Formation.FinishPattern[] compPatterns)
    {
        return new System.Collections.Generic.List<Formation.FinishPattern>(compPatterns).Contains(selfPattern);
    }

    /// <summary>
    /// True when at least one row's logic_skill_id is among logicSkillIds. Any exception, such as
    /// one from a null typeData array, is caught and reported as false.
    /// </summary>
    public static bool IsContain(this SkillTypeData[] typeData, params int[] logicSkillIds)
    {
        try
        {
            int count = typeData.Where(dto => new System.Collections.Generic.List<int>(logicSkillIds).Contains(dto.logic_skill_id)).Count();
            return count > 0;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Works like the overload above, but also outputs the first matching row, or null when nothing
    /// matches or the lookup throws.
    /// </summary>
    public static bool IsContain(this SkillTypeData[] typeData, out SkillTypeData findData, params int[] logicSkillIds)
    {
        try
        {
            var findCond = typeData.Where(dto => new System.Collections.Generic.List<int>(logicSkillIds).Contains(dto.logic_skill_id));
            int count = findCond.Count();
            findData = count > 0 ? findCond.First() : null;
            return count > 0;
        }
        catch
        {
            findData = null;
            return false;
        }
    }
    /// <summary>
    /// Same membership check, run against group rows instead of type rows.
    /// </summary>
    public static bool IsContain(this SkillGroupData[] groupData, params int[] logicSkillIds)
    {
        try
        {
            int count = groupData.Where(dto => new System.Collections.Generic.List<int>(logicSkillIds).Contains(dto.logic_skill_id)).Count();
            return count > 0;
        }
        catch
        {
            return false;
        }
    }

    #region private method
    /// <summary>
    /// Returns null when the category has no type data, and SKillSet treats null as an empty set.
    /// </summary>
    static SkillValue[] GetHigherSkillValues(SkillCategory categoryId, Player.SkillID[] exceptedLogicSkillIds, Func<Player.SkillID, int> function, bool isOrderByPriority = true)
    {
        var exceptedLogicSkillIdCond = new System.Collections.Generic.List<int>();
        foreach (Player.SkillID logicSkillId in exceptedLogicSkillIds) exceptedLogicSkillIdCond.Add((int)logicSkillId);
        SkillTypeData[] typeData = SkillTypeDataManager.GetDataByCategoryId(categoryId, exceptedLogicSkillIdCond.ToArray());
        if (typeData == null)
        {
            return null;
        }

        // The logicSkillIdGetter argument tells the generic pooling step where the ID is found in
        // each row type.
        var skillValues = PoolSkillValues(typeData, function, data => data.logic_skill_id);

        SkillValue[] findValues =
            skillValues
                .OrderByDescending(dto => dto.skillValue)
                .ToArray();
        if (!isOrderByPriority)
        {
            return findValues;
        }

        // LINQ ordering is stable, so rows of equal priority keep the value-descending order from
        // the first sort. Example: A (priority 2, value 10), B (priority 1, value 50) and C
        // (priority 2, value 30) come out as C, A, B.
        return
            findValues
                .OrderByDescending(dto => ((SkillTypeData)dto.skillData).priority)
                .ToArray();
    }
    /// <summary>
    /// Group counterpart of the method above. It reads SkillGroupData rows and sorts them by their
    /// own priority.
    /// </summary>
    static SkillValue[] GetHigherSkillValues(SkillGroupCategory categoryId, Player.SkillID[] exceptedLogicSkillIds, Func<Player.SkillID, int> function, bool isOrderByPriority = true)
    {
        var exceptedLogicSkillIdCond = new System.Collections.Generic.List<int>();
        foreach (Player.SkillID logicSkillId in exceptedLogicSkillIds) exceptedLogicSkillIdCond.Add((int)logicSkillId);
        SkillGroupData[] skillGroupData = SkillGroupDataManager.GetDataByCategoryId(categoryId, exceptedLogicSkillIdCond.ToArray());
        if (skillGroupData == null)
        {
            return null;
        }

        var skillValues = PoolSkillValues(skillGroupData, function, data => data.logic_skill_id);

        SkillValue[] findValues =
            skillValues
                .OrderByDescending(dto => dto.skillValue)
                .ToArray();
        if (!isOrderByPriority)
        {
            return findValues;
        }

        return
            findValues
                .OrderByDescending(dto => ((SkillGroupData)dto.skillData).priority)
                .ToArray();
    }

    /// <summary>
    /// Builds one SkillValue for each data row that scores above zero. With a null function, every
    /// row is kept at 0. Example: a function giving 0, 5 and 12 for three rows keeps only the last
    /// two.
    /// </summary>
    static System.Collections.Generic.List<SkillValue> PoolSkillValues<T>(T[] skillData, Func<Player.SkillID, int> function, Func<T, int> logicSkillIdGetter)
    {
        System.Collections.Generic.List<SkillValue> list = new System.Collections.Generic.List<SkillValue>();
        foreach (T data in skillData)
        {
            int logicSkillId = logicSkillIdGetter(data);

            int skillValue = 0;
            if (function != null)
            {
                skillValue = function((Player.SkillID)logicSkillId);
            }

            if (skillValue > 0 || function == null)
            {
                SkillValue skillValueDto = new SkillValue(logicSkillId, skillValue, data);
                list.Add(skillValueDto);
            }
        }
        return list;
    }
    #endregion

    /// <summary>
    /// 特技セットクラス
    /// </summary>
    public class SKillSet
    {
        /// <summary>
        /// Sorted result from GetHigherSkillValues, which may be null when no data was found.
        /// </summary>
        SkillValue[] skillValues;

        internal SKillSet(SkillValue[] skillValues)
        {
            this.skillValues = skillValues;
        }

        public bool IsExist
        {
            get { return skillValues != null && skillValues.Length > 0; }
        }
        public int Count
        {
            get { return skillValues != null ? skillValues.Length : 0; }
        }
        /// <summary>
        /// Value, Id, IntensityRatio and Data all read the first entry, which is the highest-ranked
        /// one.
        /// </summary>
        public int Value
        {
            get { return this.Values(0); }
        }
        public int Values(int index)
        {
            return skillValues != null && 0 <= index && index < skillValues.Length ? skillValues[index].skillValue : 0;
        }
        public Player.SkillID Id
        {
            get { return this.Ids(0); }
        }
        public Player.SkillID Ids(int index)
        {
            return skillValues != null && 0 <= index && index < skillValues.Length ? (Player.SkillID)skillValues[index].logicSkillId : Player.SkillID.NULL;
        }
        public int IntensityRatio
        {
            get { return this.IntensityRatioes(0); }
        }
        /// <summary>
        /// Only SkillTypeData carries intensity_percent, so sets built from group data, and
        /// out-of-range indices, give BASE_INTENSITY_RATIO.
        /// </summary>
        public int IntensityRatioes(int index)
        {
            return skillValues != null && 0 <= index && index < skillValues.Length && skillValues[index].skillData is SkillTypeData ? this.Datas<SkillTypeData>(index).intensity_percent : BASE_INTENSITY_RATIO;
        }
        public T Data<T>() where T : DataBase.DataBasis, new()
        {
            return this.Datas<T>(0);
        }
        /// <summary>
        /// The stored object is cast to T, so T must match the row type the set was built from.
        /// Outside the valid range, a new default T is returned.
        /// </summary>
        public T Datas<T>(int index) where T : DataBase.DataBasis, new()
        {
            return skillValues != null && 0 <= index && index < skillValues.Length ? (T)skillValues[index].skillData : new T();
        }
    }
    /// <summary>
    /// Pairs a logic skill ID with its computed score and the master-data row it came from.
    /// </summary>
    internal class SkillValue
    {
        internal int logicSkillId;
        internal int skillValue;
        internal object skillData;

        internal SkillValue(int logicSkillId, int skillValue, object skillData)
        {
            this.logicSkillId = logicSkillId;
            this.skillValue = skillValue;
            this.skillData = skillData;
        }
    }
}
