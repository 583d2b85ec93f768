using UnityEngine;

/// <summary>
/// 自主トレーニング画面。
/// </summary>
public class SelfTrainingScene : MonoBehaviour
{
}
