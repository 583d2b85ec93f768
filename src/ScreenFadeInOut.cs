/*
 * Each call starts an iTween color tween on this object, ending at black with the chosen alpha.
 */
using UnityEngine;

/// <summary>
/// 画面を覆う板の色のアルファで暗転する。FadeOut で不透明 (1) に、FadeIn で透明 (0) にする。
/// </summary>
public class ScreenFadeInOut : MonoBehaviour
{
	/// <summary>
	/// Seconds each fade takes, read when the fade starts.
	/// </summary>
	public float fadeTime = 0.5f;
	
	public void FadeIn()
	{
		iTween.ColorTo( this.gameObject, new Color( 0, 0, 0, 0 ), fadeTime );
	}
	
	public void FadeOut()
	{
		iTween.ColorTo( this.gameObject, new Color( 0, 0, 0, 1 ), fadeTime );
	}
}
