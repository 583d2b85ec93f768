/*
 * Fills a member row with the footballer's master name, or an empty name when no master row is
 * found, and with its level written as "Lv" plus the number.
 */
using UnityEngine;

/// <summary>
/// 自主トレーニングのメンバー一覧の行。名前とレベルを出す。
/// </summary>
public class MemberListItem : MonoBehaviour
{
	public Label nameLabel;
	public Label levelLabel;

	public void SetParam(int _index, long _id, OwnedFootballerData _data, SelfTrainingScene _scene)
	{
		PcFootballerData pcData = PcFootballerDataManager.Get(_data.footballer_id);
		nameLabel.Text = pcData != null ? pcData.name : string.Empty;
		levelLabel.Text = "Lv" + _data.level;
	}
}
