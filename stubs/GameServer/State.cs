// Part of the game server stand-in: the one user's state, loaded from seed.json beside the server
// (each top-level key fills the public field of that name). Each area adds its fields and its
// [Handler] methods in its own piece of this class.
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

		/// <summary>
		/// A footballer who joins (type 1 PC, 2 barcode), stored as the seed's are: level 1 up to level_max, no
		/// skills, and a copy of his facts' commonData and dynamicData.
		/// </summary>
		JsonObject Join(long footballerId, long type)
		{
			JsonNode facts = footballer_master[footballerId.ToString()];
			var footballer = new JsonObject {
				["id"] = user_footballers.Max(f => Num(f, "id")) + 1, ["footballer_id"] = footballerId, ["level"] = 1L, ["levelMax"] = level_max,
				["exp"] = 0L, ["bonus_point"] = 0L, ["status_bonus"] = 0L, ["skill_id1"] = 0L, ["skill_id2"] = 0L, ["skill_id3"] = 0L,
				["footballer_type"] = type, ["dynamicData"] = facts["dynamicData"].DeepClone(), ["commonData"] = facts["commonData"].DeepClone()
			};
			user_footballers.Add(footballer);
			return footballer;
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
