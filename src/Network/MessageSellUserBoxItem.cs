using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Sells a gifted footballer straight from the box: return type 0 for club money, 1 for the
	/// footballer's sell item. The reply carries the club money after the sale (0 when it was not
	/// sold for money) and the item and count given (0 when none).
	/// </summary>
	public class MessageSellUserBoxItem : Message
	{
		private int userBoxId;
		private int returnType;

		public int ClubMoney { get; private set; }
		public int ItemId { get; private set; }
		public int ItemCount { get; private set; }

		public MessageSellUserBoxItem(Callback callback, int userBoxId, int returnType)
			:	base(Command.SellUserBoxItem, callback)
		{
			this.userBoxId = userBoxId;
			this.returnType = returnType;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> {
				{ KeyParam.user_box_id, userBoxId },
				{ KeyParam.return_type, returnType },
			};
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			int clubMoney, itemId, itemCount;
			if (!GetData(data, KeyParam.game_point, out clubMoney)
				|| !GetData(data, KeyParam.item_id, out itemId)
				|| !GetData(data, KeyParam.item_count, out itemCount)) {
				return false;
			}
			ClubMoney = clubMoney;
			ItemId = itemId;
			ItemCount = itemCount;
			return true;
		}
	}
}
