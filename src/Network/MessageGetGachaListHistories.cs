/*
 * Requests the player draw history without a body and keeps the histories array, one
 * GatyaHistoryData per draw, in Histories. The result is false and Histories stays null when the
 * status fails or the array is missing or does not convert.
 */
using System.Collections;
using System.Collections.Generic;
using LoadStatus;

namespace Network
{
	/// <summary>
	/// Fetches the history of the players the user has drawn, newest first.
	/// </summary>
	public class MessageGetGachaListHistories : Message
	{
		public GatyaHistoryData[] Histories { get; private set; }

		public MessageGetGachaListHistories(Callback callback)
			:	base(Command.GetGachaListHistories, callback)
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
			GatyaHistoryData[] histories;
			if (!GetData(data, KeyParam.histories, out histories)) {
				return false;
			}
			Histories = histories;
			return true;
		}
	}
}
