// Part of the game server stand-in: legend missions. legend_info says whether the user has entered
// the current mission; save_Legend_user_team keeps the team sent for it.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		public JsonObject legend_info;
		public JsonObject legend_user_team;

		[Handler("save_Legend_user_team")]
		object SaveLegendUserTeam(Request request)
		{
			if (Num(legend_info, "participation") == 0) return Server.Status(Codes.LEGEND_NOT_PARTICIPATION);
			JsonObject team = JsonNode.Parse(request.Text("user_team") ?? "null") as JsonObject;
			if (team == null) return Server.Status(Codes.INVALID_REQUEST_PARAMETER);
			legend_user_team = team;
			return Reply();
		}
	}
}
