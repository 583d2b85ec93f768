/*
 * Fills one match-result row with the opponent's name and the score as own - opponent, for example
 * 2 - 1.
 */
using UnityEngine;

/// <summary>
/// ナイトカップの試合結果の行。
/// </summary>
public class NightCupMatchPanel : MonoBehaviour
{
	public Label opponentLabel;
	public Label scoreLabel;

	public void SetData(NightCupResultInfo info)
	{
		opponentLabel.Text = info.opponent_name;
		scoreLabel.Text = info.score + " - " + info.opponent_score;
	}
}
