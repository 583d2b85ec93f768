using UnityEngine;

/// <summary>
/// 効果音と BGM。鳴らした音をログに出す。
/// </summary>
public static class Sound
{
	public static void PlaySe(string name)
	{
		Debug.Log("[Sound] SE " + name);
	}

	public static void PlayBgm(string name)
	{
		Debug.Log("[Sound] BGM " + name);
	}

	/// <summary>
	/// ループしない BGM。
	/// </summary>
	public static void PlayBgmOnce(string name)
	{
		Debug.Log("[Sound] BGM once " + name);
	}
}
