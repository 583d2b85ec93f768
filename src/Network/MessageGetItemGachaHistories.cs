/*
 * Requests the item gacha prize history without a body and stores the histories array in
 * Histories. It reads the same histories key as the player draw history, converted to
 * ItemGatyaHistoryData. A failed status or a bad array gives false and leaves Histories null.
 */
using System.Collections;
using System.Collections.Generic;
using LoadStatus;

namespace Network
{
	/// <summary>
	/// Fetches the history of the user's item gacha prizes, newest first.
	/// </summary>
	public class MessageGetItemGachaHistories : Message
	{
		public ItemGatyaHistoryData[] Histories { get; private set; }

		public MessageGetItemGachaHistories(Callback callback)
			:	base(Command.GetItemGachaHistories, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			ItemGatyaHistoryData[] histories;
			if (!GetData(data, KeyParam.histories, out histories)) {
				return false;
			}
			Histories = histories;
			return true;
		}
	}
}
