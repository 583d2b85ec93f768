using UnityEngine;

/// <summary>
/// ポジション区分のアイコン。番号は Player.category の値。絵はここには無い。
/// </summary>
public class PositionIcon : MonoBehaviour
{
	public void SetIcon(int category)
	{
	}
}
