using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the gifts the user has received (Command.GetUserBoxHistoryItems) or sent on to
	/// friends (Command.GetUserBoxSendHistoryItems). Both commands have one path, so the body says
	/// which.
	/// </summary>
	public class MessageGetUserBoxHistoryItems : Message
	{
		[JsonSerializable]
		public class HistoryData
		{
			public string name;
			public int cnt;
			/// <summary>The friend it was sent to (sent history only).</summary>
			public string user_name;
			public string created_at;
		}

		public List<HistoryData> Histories { get; private set; }

		public MessageGetUserBoxHistoryItems(Callback callback, Command command)
			:	base(command, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> { { KeyParam.is_send, Command == Command.GetUserBoxSendHistoryItems ? 1 : 0 } };
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			List<HistoryData> histories;
			if (!GetData(data, KeyParam.histories, out histories)) {
				return false;
			}
			Histories = histories;
			return true;
		}
	}
}
