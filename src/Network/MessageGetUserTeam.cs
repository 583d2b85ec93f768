/*
 * Requests the team and its owned footballers without a body, and reads both through the helpers
 * on MessageUseLevelupItem. Both must be read for success. The properties are set only after both
 * reads succeed, so a reply that has a team but no footballers sets neither property.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Fetches the user's team and owned footballers (keyed by id).
	/// </summary>
	public class MessageGetUserTeam : Message
	{
		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		public MessageGetUserTeam(Callback callback)
			:	base(Command.GetUserTeam, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				return false;
			}
			TeamData team;
			Dictionary<long, OwnedFootballerData> footballers;
			if (!MessageUseLevelupItem.GetTeamData(data, out team)
				|| !MessageUseLevelupItem.GetOwnedFootballerData(data, out footballers)) {
				return false;
			}
			TeamData = team;
			OwnedFootballers = footballers;
			return true;
		}
	}
}
