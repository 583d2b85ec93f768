/*
 * A row in the owned-player list. SetData stores the row index, footballer and callback, then
 * shows the master name (empty when footballer_id has no master row) and the level, for example
 * Lv12. OnClick passes the stored index and data back.
 */
using UnityEngine;

/// <summary>
/// 所持選手一覧の行。名前とレベルを出し、押されると (結果 0 で) 知らせる。
/// </summary>
public class PlayerListPanel : MonoBehaviour
{
	public Label nameLabel;
	public Label levelLabel;

	private int index;
	private OwnedFootballerData data;
	private PlayerListGenerator.Callback callback;

	/// <summary>
	/// _isSelected は選択中の印 (使わない)。
	/// </summary>
	public void SetData(int _index, OwnedFootballerData _data, PlayerListGenerator.Callback _callback, bool _isSelected)
	{
		index = _index;
		data = _data;
		callback = _callback;
		PcFootballerData pcData = PcFootballerDataManager.Get(_data.footballer_id);
		nameLabel.Text = pcData != null ? pcData.name : string.Empty;
		levelLabel.Text = "Lv" + _data.level;
	}

	public void OnClick()
	{
		if (callback != null) {
			callback(index, data, 0);
		}
	}
}
