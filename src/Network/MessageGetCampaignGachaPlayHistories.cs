using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the gachas the user has played at a campaign price, keyed by gacha group id. It is
	/// the play history request (Command.GetGachaPlayHistories) asked for the campaign plays.
	/// </summary>
	public class MessageGetCampaignGachaPlayHistories : Message
	{
		[JsonSerializable]
		public class GachaCampaignPlayHistory
		{
			public int gacha_group_id;
		}

		public Dictionary<int, GachaCampaignPlayHistory> GachaHistories { get; private set; }

		public MessageGetCampaignGachaPlayHistories(Callback callback)
			:	base(Command.GetGachaPlayHistories, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add(KeyParam.campaign, 1);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			List<GachaCampaignPlayHistory> histories;
			if (!GetData(data, KeyParam.gacha_play_histories, out histories)) {
				return false;
			}
			GachaHistories = new Dictionary<int, GachaCampaignPlayHistory>();
			foreach (GachaCampaignPlayHistory history in histories) {
				GachaHistories[history.gacha_group_id] = history;
			}
			return true;
		}
	}
}
