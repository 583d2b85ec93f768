// Part of the game server stand-in: legend missions. legend_info says, by "circle_stage", whether the
// user has entered a mission; save_Legend_user_team keeps the team sent for the mission it names.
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
			if (Num(legend_info, request.Long("circle_now") + "_" + request.Long("stage_now")) == 0) return Server.Status(Codes.LEGEND_NOT_PARTICIPATION);
			JsonObject team = JsonNode.Parse(request.Text("user_team") ?? "null") as JsonObject;
			if (team == null) return Server.Status(Codes.INVALID_REQUEST_PARAMETER);
			legend_user_team = team;
			return Reply();
		}
	}
}
