/*
 * A component that accepts a SelfTrainingScene but changes nothing.
 */
using UnityEngine;

/// <summary>
/// 自主トレーニングの控え一覧の見出し。
/// </summary>
public class SelfTrainingReserveMemberControl : MonoBehaviour
{
	public void SetTrainingScene(SelfTrainingScene _scene)
	{
	}
}
