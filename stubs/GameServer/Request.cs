// Part of the game server stand-in: one request's parameters, from the query string and the JSON
// body (an object) together.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json;

namespace GameServer
{
	public class Request
	{
		readonly Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		/// <summary>False when the body is not a JSON object.</summary>
		public static bool TryParse(NameValueCollection query, string body, out Request request)
		{
			request = new Request();
			foreach (string key in query.AllKeys) {
				if (key != null) request.values[key] = JsonSerializer.SerializeToElement(query[key]);
			}
			if (string.IsNullOrEmpty(body)) return true;
			try {
				foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body)) request.values[p.Key] = p.Value;
				return true;
			}
			catch (JsonException) {
				return false;
			}
		}

		/// <summary>The number at key (sent as a number or as text); 0 when missing or not a number.</summary>
		public long Long(string key)
		{
			JsonElement e;
			long n;
			if (!values.TryGetValue(key, out e)) return 0;
			if (e.ValueKind == JsonValueKind.Number) return e.TryGetInt64(out n) ? n : 0;
			return e.ValueKind == JsonValueKind.String && long.TryParse(e.GetString(), out n) ? n : 0;
		}

		/// <summary>The text at key; null when missing.</summary>
		public string Text(string key)
		{
			JsonElement e;
			if (!values.TryGetValue(key, out e)) return null;
			return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
		}
	}
}
