/*
 * Shows a gacha's banner, remaining count and candidate players one at a time. initialize must run
 * before setup, because setup and showPlayer call back into the stored GachaScene. setup rebuilds
 * the list and returns to the first candidate, and selectPlayer steps around it. For an
 * eleven-player gacha, makeCandidateList joins the high and low groups.
 */
using UnityEngine;

/// <summary>
/// ガチャの候補者パネル: ガチャのバナー、引ける残り回数、候補者を一人ずつ (名前・星・ポジション・国旗・アバター)。
/// 矢印で次の候補者へ回る。
/// </summary>
public class GachaCandidatePanel : MonoBehaviour
{
	public Renderer	bannerRenderer;
	public Label	restLabel;
	public GameObject	avatarParent;

	private GachaScene	mGachaScene;
	private GachaData[]	mCandidates = new GachaData[0];
	private int			mSelectedNo;

	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}

	public void setup(GachaGroupData groupData, Texture largeIcon)
	{
		bannerRenderer.material.mainTexture = largeIcon;
		restLabel.Text = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_REST,
			GachaScene.getRest(groupData, mGachaScene.isSpecialPrice(groupData), mGachaScene.isSpecialCampaignPrice(groupData)));
		mCandidates = makeCandidateList(groupData);
		mSelectedNo = 0;
		showPlayer();
	}

	/// <summary>
	/// offset 人先の候補者を出す。端からは反対の端へ回る。
	/// </summary>
	public void selectPlayer(int offset)
	{
		if (mCandidates.Length == 0)
		{
			return;
		}
		// With 5 candidates at 0 and offset -1, (0 + -1 + 5) % 5 = 4; taking offset % Length first
		// keeps large offsets in range.
		mSelectedNo = (mSelectedNo + offset % mCandidates.Length + mCandidates.Length) % mCandidates.Length;
		showPlayer();
	}

	private void showPlayer()
	{
		if (mCandidates.Length == 0)
		{
			return;
		}
		PcFootballerData playerData = PcFootballerDataManager.Get(mCandidates[mSelectedNo].pc_footballer_id);
		mGachaScene.setPlayerDisplayInfo(GachaScene.ORDER_ONE, playerData);
		mGachaScene.createAvatar(avatarParent, playerData);
	}

	/// <summary>
	/// ガチャの候補者。11 人揃えなら上位と下位のガチャの候補者を続けたもの。
	/// </summary>
	public static GachaData[] makeCandidateList(GachaGroupData groupData)
	{
		if (groupData.gacha_eleven_id > 0)
		{
			GachaElevensData elevensData = GachaElevensDataManager.GetGachaElevensData(groupData.gacha_eleven_id);
			return GachaDataManager.MakeList2(elevensData.gacha_group_id_high, elevensData.gacha_group_id_low, false);
		}
		return GachaDataManager.MakeList(groupData.id, false);
	}
}
