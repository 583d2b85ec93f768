using UnityEngine;

/// <summary>
/// 文字表示。Text と text は同じ文字列。
/// </summary>
public class Label : MonoBehaviour
{
	public string text = "";
	public Color textColor = new Color(1f, 1f, 1f, 1f);

	public string Text {
		get { return text; }
		set { text = value; }
	}
}
