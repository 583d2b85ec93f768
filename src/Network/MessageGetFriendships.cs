/*
 * Requests the friend list without a body, and on a successful reply stores the friendships array
 * as Friends. A failed status, or a friendships entry that is missing or does not convert, makes
 * the result false and leaves Friends null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the user's friends.
	/// </summary>
	public class MessageGetFriendships : Message
	{
		[JsonSerializable]
		public class FriendData
		{
			public long user_id;
			public string name;
		}

		public List<FriendData> Friends { get; private set; }

		public MessageGetFriendships(Callback callback)
			:	base(Command.GetFriendships, callback)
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
			List<FriendData> friends;
			if (!GetData(data, KeyParam.friendships, out friends)) {
				return false;
			}
			Friends = friends;
			return true;
		}
	}
}
