using UnityEngine;

/// <summary>
/// ポジション区分のアイコン。番号は Player.category の値。
/// </summary>
public class PositionIcon : MonoBehaviour
{
	public int category;

	public void SetIcon(int category)
	{
		this.category = category;
	}
}
