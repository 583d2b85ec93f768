// Part of the game server stand-in: the one user's state, loaded from seed.json beside the server
// (each top-level key fills the public field of that name). Each area adds its fields and its
// [Handler] methods in its own piece of this class.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		public JsonObject user;
		public JsonObject user_team;
		public JsonArray user_footballers;
		public JsonArray formation_ids;

		public static State Load(string path)
		{
			return JsonSerializer.Deserialize<State>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
		}

		/// <summary>A success reply: status 0 and the pairs given (key, value, key, value, …).</summary>
		public static Dictionary<string, object> Reply(params object[] pairs)
		{
			Dictionary<string, object> reply = Server.Status(Codes.Success);
			for (int i = 0; i < pairs.Length; i += 2) reply[(string)pairs[i]] = pairs[i + 1];
			return reply;
		}

		/// <summary>The number at key; 0 when missing.</summary>
		public static long Num(JsonNode node, string key)
		{
			JsonNode value = node == null ? null : node[key];
			return value == null ? 0 : value.GetValue<long>();
		}

		/// <summary>The owned footballer with that id, or null.</summary>
		public JsonObject Footballer(long id)
		{
			foreach (JsonNode f in user_footballers) {
				if (Num(f, "id") == id) return (JsonObject)f;
			}
			return null;
		}

		/// <summary>The team, the owned footballers and the formation ids, with the pairs given.</summary>
		Dictionary<string, object> TeamReply(params object[] pairs)
		{
			Dictionary<string, object> reply = Reply(pairs);
			reply["user_team"] = user_team;
			reply["user_footballers"] = user_footballers;
			reply["formation_ids"] = formation_ids;
			return reply;
		}

		[Handler("get_user")]
		object GetUser(Request request)
		{
			return Reply("user", user);
		}

		[Handler("get_user_team")]
		object GetUserTeam(Request request)
		{
			return TeamReply();
		}
	}
}
