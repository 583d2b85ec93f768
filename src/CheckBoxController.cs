/*
 * Clickable box that passes its own m_index to a single registered callback; it never changes
 * ECheckState itself, so whoever receives the index sets the state.
 */
using UnityEngine;

/// <summary>
/// チェックボックス。押されると自分の番号 (1 から) を登録先に知らせる。状態は登録先が決める。
/// </summary>
public class CheckBoxController : MonoBehaviour
{
	public delegate void _CallBack(int in_index);

	/// <summary>
	/// 1 から数えた番号。
	/// </summary>
	public int m_index = 1;

	public ECheckBoxState ECheckState = ECheckBoxState.CHECK;

	private _CallBack m_callBack;

	public void setCallBack(_CallBack in_callBack)
	{
		m_callBack = in_callBack;
	}

	/// <summary>
	/// ボタンから呼ばれる。選べない状態では何もしない。
	/// </summary>
	public void OnClick()
	{
		// Clicks are ignored while DISABLE or before setCallBack.
		if (ECheckState != ECheckBoxState.DISABLE && m_callBack != null) {
			m_callBack(m_index);
		}
	}
}
