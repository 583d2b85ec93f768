/*
 * Fills one ranking row from a NightCupRankingInfo. The rank is the zero-based index plus one, so
 * index 0 shows 1.
 */
using UnityEngine;

/// <summary>
/// ナイトカップの順位表の行。順位は行の位置 (index + 1)。
/// </summary>
public class NightCupRecordPanel : MonoBehaviour
{
	public Label rankLabel;
	public Label nameLabel;
	public Label pointLabel;

	public void SetData(int index, NightCupRankingInfo info, int schedule_id)
	{
		rankLabel.Text = (index + 1).ToString();
		nameLabel.Text = info.user_name;
		pointLabel.Text = info.point.ToString();
	}
}
