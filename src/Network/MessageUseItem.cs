/*
 * Uses an item by its id. The constructor wraps the id in ItemSendData, and SendContent serializes
 * that object as the request body. A successful callback replaces UserData with the user object
 * parsed from the response.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;

namespace Network {
	public class MessageUseItem : Message
	{
		[System.Serializable]
		[JsonSerializable]
		public class ItemSendData : DataBasis
		{
			public readonly int item_id;
			public ItemSendData(int itemId){
				item_id = itemId;
			}
		}
		private ItemSendData itemSendData;
		
		public UserData UserData { get; private set; }
		
		public MessageUseItem(Callback callback, int itemId)
			:	base(Command.UseItem, callback)
		{
			itemSendData = new ItemSendData(itemId);

		}
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// itemSendData is only assigned in the constructor and is never null there, so the
			// body is built on every send.
			if(itemSendData != null){
				data = JsonHelper.ToJson(itemSendData);
			}
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// On failure UserData keeps its previous value.
			if (!success) {
				return false;
			}
			
			UserData user;
			if (!GetUserData(data, out user)) {
				return false;
			}
			UserData = user;
			return true;
		}
		
		/// <summary>
		/// Reads the user key of the response, or in test mode builds test data through SetTest
		/// without touching the response.
		/// </summary>
		public static bool GetUserData(IDictionary data, out UserData user)
		{
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson<UserData>(data, out user, KeyParam.user)) {
					return false;
				}
			} else {
				user = new UserData()
					.SetTest();
			}
			return true;
		}
	}
}
