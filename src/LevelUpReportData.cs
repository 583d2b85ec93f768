/// <summary>
/// 試合後の報告 (フォーメーション獲得・リーグ昇格・レベルアップ) の一件。
/// </summary>
public class LevelUpReportData
{
	public string message;

	public LevelUpReportData(string message)
	{
		this.message = message;
	}

	public static LevelUpReportData CreateFormationGet(int formationId)
	{
		// The REPORT_FORMATION_GET text is a format string, and its {0} receives the formation id.
		return new LevelUpReportData(string.Format(TextDataManager.Change("REPORT_FORMATION_GET"), formationId));
	}
}
