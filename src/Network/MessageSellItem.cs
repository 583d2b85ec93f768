namespace Network
{
	/// <summary>
	/// The kinds of thing a sale or a gift names. The sell_item request itself is not sent by these
	/// scripts; the inbox shares its item types.
	/// </summary>
	public static class MessageSellItem
	{
		public enum ItemType
		{
			ITEM = 1,
			PC_FOOTBALLER = 2,
			BC_FOOTBALLER = 3,
		}
	}
}
