/*
 * A match component holding its type, finish experience and half flag. StartingGame only raises
 * the global game-started flag.
 */
using UnityEngine;

/// <summary>
/// 試合。試合の種類と進行を持つ。
/// </summary>
public class TheGame : MonoBehaviour
{
	public enum MatchType
	{
		OfficialLeague,
		FriendlyMatch,
		TrainingMatch,
		RepresentationGame,
		NightRepresentationGame,
		LegendMission,
	}

	public MatchType matchType;
	public int award_finish_exp;
	public bool is2ndHalf;

	/// <summary>
	/// 試合を始める。
	/// </summary>
	public void StartingGame()
	{
		GameStateManager.IsStartGame = true;
	}
}
