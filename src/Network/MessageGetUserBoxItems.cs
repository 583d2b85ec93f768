using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches a page of the user's gift box: count gifts from offset, and the number of gifts in
	/// the whole box.
	/// </summary>
	public class MessageGetUserBoxItems : Message
	{
		/// <summary>
		/// One gift in the box: an item (target_id is the item id, cnt how many) or a footballer
		/// (a PC footballer's id, or a barcode footballer's id and its name).
		/// </summary>
		[JsonSerializable]
		public class InBoxItemData
		{
			public int id;
			public MessageSellItem.ItemType target_type;
			public int target_id;
			public string name;
			public int cnt;
			public Reason reason_id;
		}

		public enum Filter
		{
			ALL = 0,
		}

		/// <summary>
		/// Why the gift is in the box. Other reasons (rewards, the operator's gifts) come as other
		/// numbers.
		/// </summary>
		public enum Reason
		{
			/// <summary>A friend's present: its receive cost is paid in club money.</summary>
			PRESENT = 1,
		}

		private int offset;
		private int count;
		private Filter filter;

		/// <summary>Keyed by the gift's id, in the box's order.</summary>
		public Dictionary<int, InBoxItemData> InBoxItems { get; private set; }
		public int UserBoxCount { get; private set; }

		public MessageGetUserBoxItems(Callback callback, int offset, int count, Filter filter)
			:	base(Command.GetUserBoxItems, callback)
		{
			this.offset = offset;
			this.count = count;
			this.filter = filter;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> {
				{ KeyParam.offset, offset },
				{ KeyParam.count, count },
				{ KeyParam.filter, (int)filter },
			};
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			List<InBoxItemData> items;
			int userBoxCount;
			if (!GetData(data, KeyParam.user_box_items, out items) || !GetData(data, KeyParam.user_box_cnt, out userBoxCount)) {
				return false;
			}
			InBoxItems = new Dictionary<int, InBoxItemData>();
			foreach (InBoxItemData item in items) {
				InBoxItems[item.id] = item;
			}
			UserBoxCount = userBoxCount;
			return true;
		}
	}
}
