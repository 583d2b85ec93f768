/*
 * Lazily creates one ScreenCover on a new GameObject that is kept across scene loads. SetVisible
 * turns that whole object on or off.
 */
using UnityEngine;

/// <summary>
/// 画面下のメニューバー。シーンをまたいで一つだけあり、演出の間は SetVisible( false ) で隠して止める。
/// </summary>
public class ScreenCover : MonoBehaviour
{
	private static ScreenCover sInstance;
	
	public static ScreenCover GetInstance()
	{
		if( sInstance == null ){
			GameObject go = new GameObject( "ScreenCover" );
			DontDestroyOnLoad( go );
			sInstance = go.AddComponent<ScreenCover>();
		}
		return sInstance;
	}
	
	public void SetVisible( bool _visible )
	{
		this.gameObject.SetActive( _visible );
	}
}
