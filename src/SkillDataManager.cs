/// <summary>
/// 特技。id (skill_id * 10 + level) で引く。
/// </summary>
public class SkillDataManager : DataBase.ManagerBase<SkillDataManager, SkillData>
{
}
