// Part of the game server stand-in: friendships. The user's friends and the users they have asked
// to be friends (pending proposals), by user id.
using System.Collections.Generic;

namespace GameServer
{
	public partial class State
	{
		public List<long> friends = new List<long>();
		public List<long> friendship_proposals = new List<long>();

		[Handler("withdraw_friendship_proposals")]
		object WithdrawFriendshipProposals(Request request)
		{
			long userId = request.Long("user_id");
			if (friends.Contains(userId)) return Server.Status(Codes.ALREADY_FRIEND);
			if (!friendship_proposals.Remove(userId)) return Server.Status(Codes.NOT_FRIEND);
			return Reply("user", user);
		}
	}
}
