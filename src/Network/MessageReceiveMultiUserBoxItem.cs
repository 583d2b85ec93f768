using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Takes several currency gifts (BFB points, friend points) out of the box at once. The reply
	/// names the gifts taken and the BFB points and friend points they came to.
	/// </summary>
	public class MessageReceiveMultiUserBoxItem : Message
	{
		private List<int> userBoxIds;

		public UserData MyData { get; private set; }
		public List<int> SuccessReceivedID { get; private set; }
		public int TotalMoney { get; private set; }
		public int TotalPoint { get; private set; }

		public MessageReceiveMultiUserBoxItem(Callback callback, List<int> userBoxIds)
			:	base(Command.ReceiveMultiUserBoxItem, callback)
		{
			this.userBoxIds = userBoxIds;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object> { { KeyParam.user_box_ids, userBoxIds } };
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			UserData user;
			List<int> ids;
			int totalMoney, totalPoint;
			if (!MessageUseItem.GetUserData(data, out user)
				|| !GetData(data, KeyParam.success_received_ids, out ids)
				|| !GetData(data, KeyParam.total_money, out totalMoney)
				|| !GetData(data, KeyParam.total_point, out totalPoint)) {
				return false;
			}
			MyData = user;
			SuccessReceivedID = ids;
			TotalMoney = totalMoney;
			TotalPoint = totalPoint;
			return true;
		}
	}
}
