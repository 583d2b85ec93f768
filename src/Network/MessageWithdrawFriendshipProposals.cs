/*
 * Withdraws a friend request sent to a user id and shows which friendship error, if any, the
 * server returned. SendContent builds the URL with the base parameters rather than the standard
 * ones, and sends only user_id. The callback sets every status flag from the status code before
 * checking success, so the flags also describe failed calls. On success outside test mode, it
 * parses the caller's own user data into MyData.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageWithdrawFriendshipProposals : Message
	{
		public int UserId { get; private set; }
		
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend  { get; private set; }
		public bool IsAlreadyInviting  { get; private set; }
		public bool IsAlreadyInvited  { get; private set; }
		public bool IsTargetReachedMaxNumFriend  { get; private set; }
		public bool IsInviterReachedMaxNumFriend  { get; private set; }
		public bool IsInvalidFriendState  { get; private set; }
        public UserData MyData { get; private set; }

        public MessageWithdrawFriendshipProposals(Callback _callback, int _userid)
			:	base(Command.WithdrawFriendshipProposals, _callback)
		{
			UserId = _userid;
		}
		
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			_url = GetUrlWithBaseParam(Command);
			// リクエストパラメータの作成
			_data = new Dictionary<string, object> ();
			_data.Add(KeyParam.user_id, UserId);

			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            UnityEngine.Debug.Log("CallbackNetworkContent:" + success + " " + statusCode.ToString());
            // Each flag is a plain comparison, and status codes are distinct, so at most one flag
            // is true; all are false for any other code.
            IsAlreadyFriend = (statusCode == Network.StatusCode.ALREADY_FRIEND);
			IsNotFriend = (statusCode == Network.StatusCode.NOT_FRIEND);
			IsAlreadyInviting = (statusCode == Network.StatusCode.ALREADY_INVITING);
			IsAlreadyInvited = (statusCode == Network.StatusCode.ALREADY_INVITED);
			IsTargetReachedMaxNumFriend = (statusCode == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			IsInviterReachedMaxNumFriend = (statusCode == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			IsInvalidFriendState = (statusCode == Network.StatusCode.INVALID_FRIEND_STATE);
			if (!success) {
				return false;
			}
			// In test mode MyData keeps its previous value, and the call still reports success.
			if (!NetworkTest.IsTest)
			{
	            //GetUserData
	            UserData userData;
	            if (!JsonHelper.FromJson<UserData>(data, out userData, KeyParam.user))
	            {
	                return false;
	            }
	            MyData = userData;
			}
			return true;
		}
	}
}
