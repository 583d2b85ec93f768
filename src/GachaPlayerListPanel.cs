/*
 * Fills one gacha history row: the footballer name from the master, the result text looked up by
 * the gacha status name, and the date and time taken from created_at.
 */
using UnityEngine;
using LoadStatus;

/// <summary>
/// 選手ガチャの履歴の一行: 選手名、結果、日付と時刻。
/// </summary>
public class GachaPlayerListPanel : MonoBehaviour
{
	public delegate void Callback(int _index, GatyaHistoryData _data, int _result);

	public Label m_PlayerNameLabel;
	public Label m_ResultLabel;
	public Label m_DateLabel;
	public Label m_TimeLabel;

	public void SetData(int _index, GatyaHistoryData _data, Callback _callback)
	{
		this.m_PlayerNameLabel.Text = PcFootballerDataManager.Get(_data.pc_footballer_id).name;
		// The text key is C_GACHA_HISTORY_RESULT_ followed by the Status enum member name, because
		// concatenating an enum uses its name.
		this.m_ResultLabel.Text = TextDataManager.Change("C_GACHA_HISTORY_RESULT_" + (Network.MessagePlayGacha.Status)_data.gacha_result);

		//日付と時刻
		string[] separateDateTime = _data.created_at.Split(' ');
		// created_at must contain a space between the date and the time, or index 1 throws.
		this.m_DateLabel.Text = separateDateTime[0];
		this.m_TimeLabel.Text = separateDateTime[1];
	}
}
