using System.Collections;

namespace Network
{
	/// <summary>
	/// Takes a gifted footballer the user already owns: the owned one goes up a level. The reply adds
	/// the levels before and after to the receive's.
	/// </summary>
	public class MessageReceiveUserBoxItemWithLevelup : MessageReceiveUserBoxItem
	{
		public int OldLevel { get; private set; }
		public int NewLevel { get; private set; }

		public MessageReceiveUserBoxItemWithLevelup(Callback callback, int userBoxId)
			:	this(Command.MessageReceiveUserBoxItemWithLevelup, callback, userBoxId)
		{
		}

		protected MessageReceiveUserBoxItemWithLevelup(Command command, Callback callback, int userBoxId)
			:	base(command, callback, userBoxId)
		{
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!base.CallbackNetworkContent(success, data, statusCode)) {
				return false;
			}
			int oldLevel, newLevel;
			if (!GetData(data, KeyParam.old_level, out oldLevel) || !GetData(data, KeyParam.new_level, out newLevel)) {
				return false;
			}
			OldLevel = oldLevel;
			NewLevel = newLevel;
			return true;
		}
	}
}
