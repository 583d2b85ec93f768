using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Draws one player from a gacha, paying requestCost (what the game thinks the draw costs; the
	/// server refuses with GACHA_NG_DIFF_* when it disagrees). The reply says what became of the
	/// player (Status) and carries the user, the team and, when the player joined, the new footballer.
	/// </summary>
	public class MessagePlayGacha : Message
	{
		/// <summary>
		/// The server's gacha_result.
		/// </summary>
		public enum Status
		{
			NONE = 0,
			JOINED_TEAM,
			EXCHANGED_MONEY,
			SEND_TO_BOX,
			LEVEL_UP,
			EX_LEVEL_UP,
			SAME_AND_SEND_TO_BOX,
		}

		private int gachaGroupId;
		private int isUseMyGold;
		private int requestCost;

		public Status GachaPcFootballerStatus { get; private set; }
		public int GachaPcFootballerId { get; private set; }
		/// <summary>Only when the player joined the team; else null.</summary>
		public OwnedFootballerData OwnedFootballer { get; private set; }
		public TeamData TeamData { get; private set; }
		public UserData MyData { get; private set; }
		public bool IsNgDiffPoint { get; private set; }
		public bool IsOutOfPeriod { get; private set; }

		/// <summary>
		/// isUseMyGold 1 pays a gold gacha with My Gold tickets first.
		/// </summary>
		public MessagePlayGacha(Callback callback, int gachaGroupId, int isUseMyGold, int requestCost)
			:	base(Command.PlayGacha, callback)
		{
			this.gachaGroupId = gachaGroupId;
			this.isUseMyGold = isUseMyGold;
			this.requestCost = requestCost;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add(KeyParam.gacha_group_id, gachaGroupId);
			data.Add(KeyParam.is_use_my_gold, isUseMyGold);
			data.Add(KeyParam.request_cost, requestCost);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			IsNgDiffPoint = IsDiffPoint(statusCode);
			IsOutOfPeriod = statusCode == Network.StatusCode.GACHA_NOT_ACTIVE;
			if (!success) {
				return false;
			}
			int result, footballerId;
			TeamData team;
			UserData user;
			if (!GetData(data, KeyParam.gacha_result, out result)
				|| !GetData(data, KeyParam.pc_footballer_id, out footballerId)
				|| !MessageUseLevelupItem.GetTeamData(data, out team)
				|| !MessageUseItem.GetUserData(data, out user)) {
				return false;
			}
			OwnedFootballerData footballer;
			GetData(data, KeyParam.user_footballer, out footballer);
			GachaPcFootballerStatus = (Status)result;
			GachaPcFootballerId = footballerId;
			OwnedFootballer = footballer;
			TeamData = team;
			MyData = user;
			return true;
		}

		/// <summary>
		/// The server's balance of the gacha's currency is not what the game sent.
		/// </summary>
		public static bool IsDiffPoint(StatusCode statusCode)
		{
			return statusCode == Network.StatusCode.GACHA_NG_DIFF_BFB_POINT
				|| statusCode == Network.StatusCode.GACHA_NG_DIFF_CLUB_MOMEY
				|| statusCode == Network.StatusCode.GACHA_NG_DIFF_FRIEND_POINT;
		}
	}
}
