/*
 * Shows the drawn footballer and the balance left after paying. setup takes the candidate at slot
 * from the list that GachaCandidatePanel builds and has GachaScene fill in the display info and
 * the avatar. It then writes the balance label from the currency that the group's category is paid
 * with. initialize must run first so that mGachaScene is set.
 */
using UnityEngine;

/// <summary>
/// ガチャの結果パネル: 出た選手 (名前・星・ポジション・国旗・アバター) と、払ったあとの残り。
/// </summary>
public class GachaResultPanel : MonoBehaviour
{
	public Label		balanceLabel;
	public GameObject	avatarParent;

	private GachaScene	mGachaScene;

	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}

	/// <summary>
	/// ガチャの候補者 slot 番目の選手を出し、その選手を返す。
	/// </summary>
	public PcFootballerData setup(GachaGroupData groupData, int slot)
	{
		// slot indexes this list, so it must be below the list's length.
		GachaData[] candidates = GachaCandidatePanel.makeCandidateList(groupData);
		PcFootballerData playerData = PcFootballerDataManager.Get(candidates[slot].pc_footballer_id);
		mGachaScene.setPlayerDisplayInfo(GachaScene.ORDER_TWO, playerData);
		mGachaScene.createAvatar(avatarParent, playerData);

		UserData userData = GameStateManager.UserData.Value;
		// Friend gachas show friend points and silver shows game_point as club money. Bronze, gold
		// and campaign show the remaining tickets from getRest, and any other category falls back
		// to BFB points (Money).
		switch ((GachaScene.Category)groupData.category_id)
		{
		case GachaScene.Category.FRIEND:
			balanceLabel.Text = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_RESULT_FRIEND_POINT, userData.greeting_point);
			break;
		case GachaScene.Category.SILVER:
			balanceLabel.Text = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_RESULT_CLUB_MONEY, userData.game_point);
			break;
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
			balanceLabel.Text = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_RESULT_GACHA_TICKET, GachaScene.getRest(groupData, false, false));
			break;
		default:
			balanceLabel.Text = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_RESULT_BFB_POINT, userData.Money);
			break;
		}
		return playerData;
	}
}
