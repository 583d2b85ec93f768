/*
 * Static entry points for planar player shadows: a receiver named by string, a caster object with
 * a bone name, a light change and a terminate call.
 */
using UnityEngine;

/// <summary>
/// 選手の影を地面に平面で落とす。受ける地面 (setReceiver)、落とす骨 (setCaster)、影用の光 (changeLight)。
/// </summary>
public static class PlaneShadow
{
	public static void changeLight()
	{
	}
	
	public static void setReceiver( string _name )
	{
	}
	
	public static void setCaster( GameObject _caster, string _bone )
	{
	}
	
	public static void terminate()
	{
	}
}
