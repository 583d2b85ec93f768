/*
 * Holds the player and opposing Team plus the labels and icons for ten pitch slots and
 * SUB_PLAYER_NUM bench slots. It formats the deck cost and the summed strength of the player's
 * pitch eleven. The flags record which registration or halftime mode the screen is in.
 */
using UnityEngine;

/// <summary>
/// チーム編成画面・試合のチーム。ユーザーのチーム、枠ごとの名前とアイコン、総合力の表示を持つ。
/// </summary>
public class TeamManager : MonoBehaviour
{
	public const int SUB_PLAYER_NUM = 5;

	public Team playerTeam;
	public Team opposingTeam;
	public Team nowShowing;		// 表示しているチーム
	public Label[] fieldPlayersLabel = new Label[10];
	public Label[] subMembersLabel = new Label[SUB_PLAYER_NUM];
	public PositionIcon[] fieldPlayerIcons = new PositionIcon[10];
	public PositionIcon[] subMembersIcons = new PositionIcon[SUB_PLAYER_NUM];
	public Label totalLabel;
	public Label costLabel;

	public bool isHalf;		// ハーフタイムの選手交代中
	public bool teamSignUp;	// カップ戦の登録
	public bool teamLegend;	// レジェンドミッションの登録
	public bool teamSetUp;	// チームを作り終えた

	public TeamData pTeamBackUp;	// 編成を変える前のチームデータ
	public int change_formation_id;	// 選んだフォーメーション

	/// <summary>
	/// デッキコストを「今のコスト/上限」で表示する。
	/// </summary>
	public void SetupCostLabel(int nowCost, int maxCost)
	{
		// For example, a cost of 12 with a limit of 20 shows 12/20.
		costLabel.text = nowCost + "/" + maxCost;
	}

	/// <summary>
	/// ピッチの選手の総合力 (能力 + ボーナス) の合計を表示する。
	/// </summary>
	public void UpdateTheTotal(Team team)
	{
		// Only the player's own team is totalled. A null or opposing team leaves the label
		// unchanged.
		if (team == null || team != playerTeam) {
			return;
		}
		int teamTotal = 0;
		foreach (GameObject go in team.fieldPlayers) {
			teamTotal += go.GetComponent<FieldPlayer>().Total;
		}
		if (totalLabel != null) {
			totalLabel.text = teamTotal.ToString();
		}
	}
}
