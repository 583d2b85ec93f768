using System.Collections;

namespace Network
{
	/// <summary>
	/// Takes a gifted footballer the user owns at the level cap, using a level-up stone: the owned
	/// one goes past the cap (extra level).
	/// </summary>
	public class MessageReceiveUserBoxItemWithExceedLimit : MessageReceiveUserBoxItemWithLevelup
	{
		private int itemId;

		public MessageReceiveUserBoxItemWithExceedLimit(Callback callback, int userBoxId, int itemId)
			:	base(Command.MessageReceiveUserBoxItemWithExceedLimit, callback, userBoxId)
		{
			this.itemId = itemId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			base.SendContent(ref url, ref data);
			data.Add(KeyParam.item_id, itemId);
			return true;
		}
	}
}
