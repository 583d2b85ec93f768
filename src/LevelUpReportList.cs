/*
 * Collects post-match messages and shows them one after another. The AutoAdd methods compare
 * before and after snapshots of the user or the owned footballers and add one message per change.
 * StartReport opens a dialog for the first message, and each dialog's close handler opens the
 * next, so the final callback runs only after the last dialog closes.
 */
using System.Collections.Generic;

/// <summary>
/// 試合後の報告の並び。試合前後のユーザーと所持選手を比べて足し、StartReport で順にダイアログで見せる。
/// </summary>
public class LevelUpReportList
{
	public delegate void Callback();

	List<LevelUpReportData> reports = new List<LevelUpReportData>();

	public void Add(LevelUpReportData data)
	{
		reports.Add(data);
	}

	public void AutoAddLeagueUp(UserData oldData, UserData newData)
	{
		// Only inequality is checked, so a league change in either direction is reported. The
		// level checks below need a rise.
		if (oldData != null && newData != null && oldData.league_id != newData.league_id) {
			Add(new LevelUpReportData(string.Format(TextDataManager.Change("REPORT_LEAGUE_UP"), newData.league_id)));
		}
	}

	public void AutoAddClubLevelUp(UserData oldData, UserData newData)
	{
		if (oldData != null && newData != null && oldData.club_level < newData.club_level) {
			Add(new LevelUpReportData(string.Format(TextDataManager.Change("REPORT_CLUB_LEVEL_UP"), newData.club_level)));
		}
	}

	public void AutoAddHomeTownStadiumLevelUp(UserData oldData, UserData newData)
	{
		if (oldData != null && newData != null && oldData.home_town_stadium_level < newData.home_town_stadium_level) {
			Add(new LevelUpReportData(string.Format(TextDataManager.Change("REPORT_STADIUM_LEVEL_UP"), newData.home_town_stadium_level)));
		}
	}

	/// <summary>
	/// 試合前にもいて、レベルが上がった選手ごとに一件。
	/// </summary>
	public void AutoAddFootballerLevelUp(Dictionary<long, OwnedFootballerData> oldData, Dictionary<long, OwnedFootballerData> newData)
	{
		if (oldData == null || newData == null) {
			return;
		}
		foreach (OwnedFootballerData footballer in newData.Values) {
			OwnedFootballerData before;
			// A footballer with no entry in oldData has no earlier level, so it is skipped.
			if (oldData.TryGetValue(footballer.id, out before) && before.level < footballer.level) {
				Add(new LevelUpReportData(string.Format(TextDataManager.Change("REPORT_FOOTBALLER_LEVEL_UP"), footballer.commonData.name, footballer.level)));
			}
		}
	}

	/// <summary>
	/// 報告を一件ずつダイアログで見せ、最後のダイアログを閉じたら (報告が無ければすぐ) callback。
	/// </summary>
	public void StartReport(Callback callback)
	{
		Report(0, callback);
	}

	void Report(int index, Callback callback)
	{
		if (index >= reports.Count) {
			callback();
			return;
		}
		// Count is read again at every step, so a report added while dialogs are open is still
		// shown.
		DialogManager.Instance.CallAppliDialog(reports[index].message, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, (dialog, result) => Report(index + 1, callback));
	}
}
