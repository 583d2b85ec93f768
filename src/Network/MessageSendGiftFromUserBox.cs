/*
 * Asks the server to pass one box entry on to another user. The request carries only the box entry
 * id and the recipient's user id. No reply handling is overridden, so the message exposes no
 * result properties.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Sends a gifted footballer from the box on to a friend.
	/// </summary>
	public class MessageSendGiftFromUserBox : Message
	{
		private int userBoxId;
		private long toUserId;

		public MessageSendGiftFromUserBox(Callback callback, int userBoxId, long toUserId)
			:	base(Command.SendGiftFromUserBox, callback)
		{
			this.userBoxId = userBoxId;
			this.toUserId = toUserId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> {
				{ KeyParam.user_box_id, userBoxId },
				{ KeyParam.to_user_id, toUserId },
			};
			return true;
		}
	}
}
