// Part of the game server stand-in: trade notifications. Without a trade id the reply lists every
// pending notify; with one, that trade's notifies, which are then read (no longer pending).
// alive_cnt counts the trades still open.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		/// <summary>The user's trades: {"id", "alive" (1 while open)}.</summary>
		public JsonArray trades = new JsonArray();
		/// <summary>Pending notifies: {"id" (the trade's), "type", "alive", "from_user_id", "to_user_id"}.</summary>
		public JsonArray trade_notifies = new JsonArray();

		[Handler("notify_trade")]
		object NotifyTrade(Request request)
		{
			long tradeId = request.Long("trade_id");
			var notifies = new JsonArray();
			foreach (JsonNode notify in trade_notifies.ToArray()) {
				if (tradeId != 0 && (string)notify["id"] != tradeId.ToString()) continue;
				notifies.Add(notify.DeepClone());
				if (tradeId != 0) trade_notifies.Remove(notify);
			}
			return Reply("notifies", notifies, "alive_cnt", trades.Count(t => Num(t, "alive") == 1));
		}
	}
}
