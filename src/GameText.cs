/*
 * Reads a skill's name from data keyed by skillID * 10 + skillLevel.
 */
using UnityEngine;

public class GameText : MonoBehaviour
{

    public static string GetSkillNameByTypeAndLevel(int skillID, int skillLevel)
    {
        SkillData sd = SkillDataManager.Get (skillID * 10 + skillLevel);
        return sd.name;
    }
}
