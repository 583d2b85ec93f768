/*
 * Builds localized label strings into a shared static array that display code reads by enum index.
 * SetTextData looks up each key through TextDataManager.Change and stores the result, joining
 * multi-row parameter labels with newlines so one text element shows a column of names. Every slot
 * holds null until SetTextData has run.
 */
using UnityEngine;

public class PlayerInformationText : MonoBehaviour {
    /// <summary>
    /// Ten slots, but only the eight labelIndex values are filled; indexes 8 and 9 stay null.
    /// </summary>
    public static string[] textData = new string[10];


    /// <summary>
    /// Values count up from zero, so each doubles as a textData index; LEVEL_MAX is 7.
    /// </summary>
    public enum labelIndex {
        GK_PARAMS = 0,
        FP_PARAMS_L,
        FP_PARAMS_R,
        SKILL,
        LEVEL,
        EXP,
        PT,
        LEVEL_MAX,
    }

    public static void SetTextData() {
        textData[(int)labelIndex.GK_PARAMS] = TextDataManager.Change("C_SELFTRAINING_LABEL_JUMP") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_TOUGHNESS") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_SAVING") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_STAMINA") + "\n" +
                                              TextDataManager.Change("C_SELFTRAINING_LABEL_DEFENSE");

        // The field-player parameters are split into a left and a right column of five rows each;
        // the toughness, stamina and defense labels also appear in the goalkeeper list.
        textData[(int)labelIndex.FP_PARAMS_L] = TextDataManager.Change("C_SELFTRAINING_LABEL_KICK") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_HEADING") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_SPEED") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_TOUGHNESS") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_STAMINA");

        textData[(int)labelIndex.FP_PARAMS_R] = TextDataManager.Change("C_SELFTRAINING_LABEL_DECISION") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_ASIST") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_CONTROLL") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_DEFENSE") + "\n" +
                                                TextDataManager.Change("C_SELFTRAINING_LABEL_COMMAND");

        textData[(int)labelIndex.SKILL] = TextDataManager.Change("C_SELFTRAINING_LABEL_SKILL");
        textData[(int)labelIndex.LEVEL] = TextDataManager.Change("C_SELFTRAINING_LABEL_LV");
        textData[(int)labelIndex.EXP] = TextDataManager.Change("C_SELFTRAINING_LABEL_EXP");
        textData[(int)labelIndex.PT] = TextDataManager.Change("C_SELFTRAINING_LABEL_PT");
        textData[(int)labelIndex.LEVEL_MAX] = TextDataManager.Change("C_SELFTRAINING_LABEL_LVMAX");
    }
}
