/*
 * Sends the gacha play and play-history requests to the server and turns the replies into scene
 * and game-state updates. A single or eleven play stores the group and the caller's callback. On
 * success its handler records the results and adds any joined footballer and team data to
 * GameStateManager. It then requests campaign histories, whose handler requests regular histories,
 * and only that last handler invokes the callback, passing the regular histories. Every request
 * shares one stored callback and the history fields, so starting a new request replaces the
 * pending callback. Failed plays reload user data and clear the scene's isPushButton flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaMessenger
{
    /// <summary>
    /// ガチャログ取得
    /// </summary>
    public delegate void OnMessageCompletedCallback(Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories);

    private GachaScene mGachaScene;
	/// <summary>
	/// Nulled when a regular history fetch starts and set only when it succeeds, so it reads null
	/// while a fetch is pending or after one fails.
	/// </summary>
	private Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> mGachaHistories;
    /// <summary>
    /// Follows the same rule as the regular histories, for campaign fetches.
    /// </summary>
    private Dictionary<int, Network.MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> mGachaCampaignHistories;
	private GachaGroupData mGachaGroupData;
    /// <summary>
    /// Index of the won footballer in the locally built gacha list. Single play sets -1 when the
    /// footballer is not found; eleven play keeps the last index it matched.
    /// </summary>
    private int mSelectedPlayerNo;
	private int mSelectedPcFootballerID;
	private Network.MessagePlayGacha.Status mResultCode;
	
	/// <summary>
	/// Every send overwrites this, and the history chain passes it forward. It is invoked only once
	/// the regular histories arrive.
	/// </summary>
	private OnMessageCompletedCallback mMessageOnCompletedCallback;
	
	public GachaMessenger( GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}
	
	public Dictionary<int, Network.MessageGetGachaPlayHistories.GachaPlayHistory> getGachaHistories()
	{
		return mGachaHistories;
	}
	
	public Dictionary<int, Network.MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> getGachaCampaignsHistories()
	{
		return mGachaCampaignHistories;
	}

    public int getSelectedPlayerNo()
    {
        return mSelectedPlayerNo;
    }	
	
	public int getSelectedPcFootballerID()
	{
		return mSelectedPcFootballerID;
	}

	public void sendGetGachaPlayHistories(OnMessageCompletedCallback callback)
	{
		mGachaHistories = null;
		mMessageOnCompletedCallback = callback;
		
		new Network.MessageGetGachaPlayHistories(new Network.Message.Callback(callbackGetGachaPlayHistories)).Send();
	}
	
	private bool callbackGetGachaPlayHistories(Network.Message message)
	{
		if (message.Command == Network.Command.GetGachaPlayHistories)
		{
			Network.MessageGetGachaPlayHistories messageResult = (Network.MessageGetGachaPlayHistories)message;	
			if (message.IsSuccess)
			{
				// 受信成功				

				mGachaHistories = messageResult.GachaHistories;	
				// This is the only place the caller's callback runs; a failed fetch never calls
				// it.
				mMessageOnCompletedCallback.Invoke(mGachaHistories);
				return true;
			}
			else
			{
                // On failure the callback is not invoked and the scene reloads user data instead.
                mGachaScene.updateUserData();
			}
		}

		return false;
	}

    public void sendGetGachaPlayCampaignsHistories(OnMessageCompletedCallback callback)
    {
        mGachaCampaignHistories = null;
        mMessageOnCompletedCallback = callback;

        new Network.MessageGetCampaignGachaPlayHistories(new Network.Message.Callback(this.callbackGetGachaPlayCampaignsHistories)).Send();
    }

    private bool callbackGetGachaPlayCampaignsHistories(Network.Message message)
    {
        if (message.Command == Network.Command.GetGachaPlayHistories)
        {
            Network.MessageGetCampaignGachaPlayHistories messageResult = (Network.MessageGetCampaignGachaPlayHistories)message;
            if (message.IsSuccess)
            {
                // 受信成功				

                mGachaCampaignHistories = messageResult.GachaHistories;
                // Chains into the regular history fetch with the same callback. The caller
                // therefore receives the regular histories, while campaign histories are read
                // through getGachaCampaignsHistories.
                this.sendGetGachaPlayHistories(mMessageOnCompletedCallback);
                return true;
            }
            else
            {
                mGachaScene.updateUserData();
            }
        }

        return false;
    }
	
	public void sendPlayGacha( GachaGroupData groupData, OnMessageCompletedCallback callback)
	{
		mGachaGroupData = groupData;
		mResultCode = Network.MessagePlayGacha.Status.NONE;
		mMessageOnCompletedCallback = callback;
		
        // The request carries the scene's isUseMyGoldGacha as an integer flag, 1 or 0, together
        // with the scene's requestCost.
        int isUseMyGold;

        if (mGachaScene.isUseMyGoldGacha)
        {
            isUseMyGold = 1;
        }
        else
        {
            isUseMyGold = 0;
        }

		new Network.MessagePlayGacha(new Network.Message.Callback(callbackPlayGacha), 
                                    groupData.id, 
                                    isUseMyGold, mGachaScene.requestCost).Send();
	}
	
	private bool callbackPlayGacha(Network.Message message)
	{
		if (message.Command == Network.Command.PlayGacha)
		{
			Network.MessagePlayGacha messageResult = (Network.MessagePlayGacha)message;	
			if (message.IsSuccess)
			{
				// 受信成功				

				if ((mResultCode = messageResult.GachaPcFootballerStatus) != Network.MessagePlayGacha.Status.NONE)
				{
					// 有効なガチャ結果
					
					GachaData[] _gachaList = GachaDataManager.MakeList(mGachaGroupData.id, false);
											
					

					// -1 marks a won footballer whose id is not in the list built from the group.
					// The search stops at the first match.
					mSelectedPlayerNo = -1;
					
					for (int i = 0; i < _gachaList.Length; ++i)
					{
						if (_gachaList[i].pc_footballer_id == messageResult.GachaPcFootballerId)
						{
							mSelectedPlayerNo = i;
							break;
						}
					}
					
					mSelectedPcFootballerID = messageResult.GachaPcFootballerId;
					
					int oldLevel = 0;
					int newLevel = 0;
					int maxLevel = 0;
					
					
					// 選手を保有選手リストに加える。
					if (messageResult.GachaPcFootballerStatus == Network.MessagePlayGacha.Status.JOINED_TEAM)
					{
						OwnedFootballerData ownFootballerData = messageResult.OwnedFootballer;
                        // Both the owned footballer and the team data must be present; otherwise
                        // neither is added.
                        if (ownFootballerData != null && messageResult.TeamData != null)
                        {
                            ownFootballerData.SetupMyTeam();
                            GameStateManager.OwnedFootballerData.Value.Add(ownFootballerData.id, ownFootballerData);
                            messageResult.TeamData.ParamToWork(false);
                            GameStateManager.TeamData.UpdateData( messageResult.TeamData);
                        }
					}

                    // トロフィー、そしてソーシャル系ポイントの更新と、UserDataへの受信データ反映
                    if (messageResult.MyData != null)
                    {
                        // The inbox and invite counts and the tutorial2 progress are taken from
                        // MyData when the reply carries it.
                        GameStateManager.SetInboxNum(messageResult.MyData.user_box_cnt);
                        GameStateManager.SetInvitedNum(messageResult.MyData.friend_invited_count);
                        UserData userData = GameStateManager.UserData.Value;
                        if (userData != null) userData.tutorial2.CopyFrom(messageResult.MyData.tutorial2);
                    }
					// 結果セット
					
					mGachaScene.setResult(mResultCode, 
                        						mSelectedPcFootballerID,
												oldLevel,
												newLevel,
												maxLevel);
					
					// ログ
					this.sendGetGachaPlayCampaignsHistories(mMessageOnCompletedCallback);
					
					// True after the history chain has started. A successful reply whose status is
					// NONE falls through to clear isPushButton and returns false.
					return true;
				}
			}
            else
            {
                // User data is reloaded first. A point mismatch or an out-of-period play then
                // shows a dialog, and any other failure only clears isPushButton.
                mGachaScene.getUserData();

                if (messageResult.IsNgDiffPoint)
                {
                    mGachaScene.isPushButton = false;
                    this.diffErrorDialog(messageResult.StatusCode);
                    return true;
                }
                else if (messageResult.IsOutOfPeriod)
                {
                    mGachaScene.isPushButton = false;
                    mGachaScene.CallOutOfPeriodDialog();
                    return true;
                }
            }
			mGachaScene.isPushButton = false;
		}
		
		return false;
	}
	
	

	public void sendPlayGachaEleven( GachaGroupData groupData, OnMessageCompletedCallback callback)
	{
		mGachaGroupData = groupData;
		mResultCode = Network.MessagePlayGacha.Status.NONE;
		mMessageOnCompletedCallback = callback;
				
		// Unlike single play, no my-gold flag is sent, only the group id and the requested cost.
		new Network.MessagePlayGachaEleven(new Network.Message.Callback(callbackPlayGachaEleven), 
                                    groupData.id, mGachaScene.requestCost).Send();
	}
	
	private bool callbackPlayGachaEleven(Network.Message message)
	{
		if (message.Command == Network.Command.PlayGachaEleven)
		{
			Network.MessagePlayGachaEleven messageResult = (Network.MessagePlayGachaEleven)message;	
			if (message.IsSuccess)
			{
				// 受信成功				
				
                List<GachaScene.ElevenResultData> resultList = new List<GachaScene.ElevenResultData>();

                int i = 0;
                int j = 0;
                // Entries whose result is NONE are skipped, so resultList can be shorter than
                // ElevenDataList and its indices need not match the reply's.
                for (i = 0; i < messageResult.ElevenDataList.Count; i++)
                {
                    GachaScene.ElevenResultData newGachaData = new GachaScene.ElevenResultData();

                    Network.MessagePlayGachaEleven.ElevenData receiveData = messageResult.ElevenDataList[i];

                    GachaElevensData gachaElevensData = GachaElevensDataManager.GetGachaElevensData(mGachaGroupData.gacha_eleven_id);
                    // Footballer indices are looked up in a list built from the eleven
                    // configuration's high and low groups, not from the played group itself.
                    GachaData[] _gachaList = GachaDataManager.MakeList2(gachaElevensData.gacha_group_id_high, gachaElevensData.gacha_group_id_low, false);

                    Debug.LogWarning("_data.gacha_result=" + receiveData.gacha_result + "i=" + i);

                    Debug.Log("Result Gacha : " + (Network.MessagePlayGacha.Status)receiveData.gacha_result);

                    if (receiveData.gacha_result != (int)Network.MessagePlayGacha.Status.NONE)
                    {                        
                        for (j = 0; j < _gachaList.Length; j++)
                        {
                            if (_gachaList[j].pc_footballer_id == receiveData.pc_footballer_id)
                            {
                                mSelectedPlayerNo = j;
                                newGachaData.SelectedPlayerNo = j;
                                break;
                            }
                        }

                        // 選手を保有選手リストに加える。
                        if (receiveData.gacha_result == (int)Network.MessagePlayGacha.Status.JOINED_TEAM)
                        {
                            OwnedFootballerData ownFootballerData = receiveData.user_footballer;
                            if (ownFootballerData != null && messageResult.TeamData != null)
                            {
                                ownFootballerData.SetupMyTeam();
                                GameStateManager.OwnedFootballerData.Value.Add(ownFootballerData.id, ownFootballerData);
                                messageResult.TeamData.ParamToWork(false);
                                GameStateManager.TeamData.UpdateData(messageResult.TeamData);
                            }
                        }
                        // Only entries with a result are stored; the JOINED_TEAM ones have also
                        // been added to the owned list above.
                        newGachaData.gacha_result = receiveData.gacha_result;
                        resultList.Add(newGachaData);
                    }
                }

                // 結果セット
                GachaScene.ElevenResultDataList = resultList;

                for (i = 0; i < resultList.Count; i++) {
                    Debug.LogWarning("resultList=" + resultList[i].SelectedPlayerNo);
                    Debug.LogWarning("resultState=" + resultList[i].gacha_result);
                }

                // トロフィー、そしてソーシャル系ポイントの更新と、UserDataへの受信データ反映
                if (messageResult.MyData != null)
                {
                    GameStateManager.SetInboxNum(messageResult.MyData.user_box_cnt);
                    GameStateManager.SetInvitedNum(messageResult.MyData.friend_invited_count);
                    UserData userData = GameStateManager.UserData.Value;
                    if (userData != null) userData.tutorial2.CopyFrom(messageResult.MyData.tutorial2);
                }

				// ログ
				this.sendGetGachaPlayCampaignsHistories(mMessageOnCompletedCallback);
				
				return true;
			}
			else
			{
                // Only a point mismatch gets a dialog here; there is no out-of-period branch for
                // eleven plays.
                mGachaScene.getUserData();

                if (messageResult.IsNgDiffPoint)
                {
                    mGachaScene.isPushButton = false;
                    this.diffErrorDialog(messageResult.StatusCode);
                    return true;
                }
			}
			mGachaScene.isPushButton = false;
		}
		
		return false;
	}
		
	/// <summary>
	/// Maps a mismatch status code to its text key. Any code not listed keeps the BFB point
	/// message.
	/// </summary>
	private void diffErrorDialog(Network.StatusCode statusCode)
	{
		string dialog_message = "C_GACHA_ERROR_DIFF_BFB_POINT";
		switch (statusCode)
		{            
            case Network.StatusCode.GACHA_NG_DIFF_FRIEND_POINT:// フレンドガチャ
                dialog_message = "C_GACHA_ERROR_DIFF_FRIEND_POINT";
                break;

            case Network.StatusCode.GACHA_NG_DIFF_CLUB_MOMEY:// クラブコインガチャ
                dialog_message = "C_GACHA_ERROR_DIFF_CLUB_MONEY";
                break;

            case Network.StatusCode.GACHA_NG_DIFF_BFB_POINT:    // 虹ガチャ
                dialog_message = "C_GACHA_ERROR_DIFF_BFB_POINT";
                break;
		}

        // Pressing OK reloads the Gachapon scene.
        DialogManager.Instance.CallAppliDialog (TextDataManager.Change (dialog_message), 
                                    SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => { GameStateManager.GotoScene (GameScene.Gachapon, true); }, 0f, -1);
	}	
}
