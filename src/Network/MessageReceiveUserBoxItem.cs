using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Takes one gift out of the box. The reply carries the user (balances and item stacks) and,
	/// when the gift was a footballer who joined the team, the new owned footballer.
	/// </summary>
	public class MessageReceiveUserBoxItem : Message
	{
		private int userBoxId;

		public UserData MyData { get; private set; }
		/// <summary>Null when no footballer joined.</summary>
		public OwnedFootballerData Footballer { get; private set; }

		public MessageReceiveUserBoxItem(Callback callback, int userBoxId)
			:	this(Command.ReceiveUserBoxItem, callback, userBoxId)
		{
		}

		protected MessageReceiveUserBoxItem(Command command, Callback callback, int userBoxId)
			:	base(command, callback)
		{
			this.userBoxId = userBoxId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> { { KeyParam.user_box_id, userBoxId } };
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			UserData user;
			if (!MessageUseItem.GetUserData(data, out user)) {
				return false;
			}
			MyData = user;
			OwnedFootballerData footballer;
			JsonHelper.FromJson(data, out footballer, KeyParam.user_footballer);
			Footballer = footballer;
			return true;
		}
	}
}
