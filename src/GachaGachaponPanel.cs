/*
 * Shows the drawn player's rarity name on the capsule label, then calls
 * GachaScene.onCLick_ToResult after effectTime seconds. initialize must run first, so the stored
 * scene is set when the wait ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ガチャの演出パネル: 出た選手のレア度のカプセルを effectTime 秒見せてから結果へ進む
/// (GachaScene.onCLick_ToResult。スキップボタンも同じところへ進む)。
/// </summary>
public class GachaGachaponPanel : MonoBehaviour
{
	public Label	capsuleLabel;
	public float	effectTime = 2.0f;

	private GachaScene	mGachaScene;

	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}

	public void setup(int pcFootballerId)
	{
		PcFootballerData playerData = PcFootballerDataManager.Get(pcFootballerId);
		capsuleLabel.Text = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(playerData.rarity_id).name;
		StopCoroutine("playEffect");
		StartCoroutine(playEffect());
	}

	private IEnumerator playEffect()
	{
		yield return new WaitForSeconds(effectTime);
		mGachaScene.onCLick_ToResult();
	}
}
