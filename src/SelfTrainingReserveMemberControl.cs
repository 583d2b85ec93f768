using UnityEngine;

/// <summary>
/// 自主トレーニングの控え一覧の見出し。シーンを覚えておく。
/// </summary>
public class SelfTrainingReserveMemberControl : MonoBehaviour
{
	private SelfTrainingScene trainingScene;

	public void SetTrainingScene(SelfTrainingScene _scene)
	{
		trainingScene = _scene;
	}
}
