using UnityEngine;

/// <summary>
/// ポジション区分のアイコン。番号は Player.category の値。
/// </summary>
public class PositionIcon : MonoBehaviour
{
	public void SetIcon(int category)
	{
		renderer.material.mainTexture = Resources.Load("GUI/Position/position" + category) as Texture2D;
	}
}
