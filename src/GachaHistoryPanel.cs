/*
 * Requests the player and item gacha histories from the server together and fills each list when
 * its own reply arrives. setup empties both lists first, so old rows do not show while the replies
 * are pending. initialize ignores the scene it is given.
 */
using UnityEngine;
using Network;

/// <summary>
/// ガチャの履歴パネル: 選手ガチャとアイテムガチャの履歴をサーバーから取り、それぞれのリストに並べる。
/// </summary>
public class GachaHistoryPanel : MonoBehaviour
{
	public GachaPlayerListGenerator	playerListGenerator;
	public GachaItemListGenerator	itemListGenerator;

	public void initialize(GachaScene gachaScene)
	{
	}

	public void setup()
	{
		playerListGenerator.ClearALL();
		itemListGenerator.ClearALL();
		new MessageGetGachaListHistories(callbackGachaListHistories).Send();
		new MessageGetItemGachaHistories(callbackItemGachaHistories).Send();
	}

	private bool callbackGachaListHistories(Message message)
	{
		if (!message.IsSuccess)
		{
			// A failed reply leaves its list empty and returns false.
			return false;
		}
		playerListGenerator.ClearALL();
		playerListGenerator.SetList(((MessageGetGachaListHistories)message).Histories, null);
		return true;
	}

	private bool callbackItemGachaHistories(Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}
		itemListGenerator.ClearALL();
		itemListGenerator.SetList(((MessageGetItemGachaHistories)message).Histories, null);
		return true;
	}
}
