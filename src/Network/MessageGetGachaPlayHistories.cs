using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches when the user last played each gacha, keyed by gacha group id. A group not played yet
	/// has no entry.
	/// </summary>
	public class MessageGetGachaPlayHistories : Message
	{
		[JsonSerializable]
		public class GachaPlayHistory
		{
			public int gacha_group_id;
			/// <summary>"yyyy-MM-dd HH:mm:ss" in the server's time.</summary>
			public string played_at;
		}

		public Dictionary<int, GachaPlayHistory> GachaHistories { get; private set; }

		public MessageGetGachaPlayHistories(Callback callback)
			:	base(Command.GetGachaPlayHistories, callback)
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
			List<GachaPlayHistory> histories;
			if (!GetData(data, KeyParam.gacha_play_histories, out histories)) {
				return false;
			}
			GachaHistories = new Dictionary<int, GachaPlayHistory>();
			foreach (GachaPlayHistory history in histories) {
				GachaHistories[history.gacha_group_id] = history;
			}
			return true;
		}
	}
}
