/*
 * Requests the user's record without a body and, on success, reads it into UserData through
 * MessageUseItem.GetUserData. A failed status, or a reply that helper rejects, gives false and
 * leaves UserData unset.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the user's record.
	/// </summary>
	public class MessageGetUser : Message
	{
		public UserData UserData { get; private set; }

		public MessageGetUser(Callback callback)
			:	base(Command.GetUser, callback)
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
			UserData user;
			if (!MessageUseItem.GetUserData(data, out user)) {
				return false;
			}
			UserData = user;
			return true;
		}
	}
}
