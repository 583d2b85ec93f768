using UnityEngine;

/// <summary>
/// 選手の影を地面に平面で落とす。受ける地面 (setReceiver) と落とす骨 (setCaster) を覚え、
/// changeLight で影用の光の向きにする。描画は影を落とす側のシェーダーが行い、terminate で手放す。
/// </summary>
public static class PlaneShadow
{
	/// <summary>
	/// 真上からやや斜めに当てる影用の光。
	/// </summary>
	private static readonly Vector3 SHADOW_LIGHT = new Vector3( 0.3f, -1.0f, 0.3f );
	
	private static GameObject sReceiver;
	private static Transform sCasterBone;
	private static Vector3 sLight;
	
	public static void changeLight()
	{
		sLight = SHADOW_LIGHT;
	}
	
	public static void setReceiver( string _name )
	{
		sReceiver = GameObject.Find( _name );
	}
	
	/// <summary>
	/// 影は _caster の子孫で _bone という名の骨の位置から落とす。骨が無ければ _caster 自身から。
	/// </summary>
	public static void setCaster( GameObject _caster, string _bone )
	{
		sCasterBone = FindBone( _caster.transform, _bone ) ?? _caster.transform;
	}
	
	public static void terminate()
	{
		sReceiver = null;
		sCasterBone = null;
		sLight = Vector3.zero;
	}
	
	private static Transform FindBone( Transform _parent, string _name )
	{
		foreach( Transform child in _parent ){
			if( child.name == _name ){
				return child;
			}
			Transform found = FindBone( child, _name );
			if( found != null ){
				return found;
			}
		}
		return null;
	}
}
