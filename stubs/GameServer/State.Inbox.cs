// Part of the game server stand-in: the gift box. Gifts are items (credited by the item's category to
// the user's friend points, BFB points or club money, else to the item stacks) or footballers (PC
// footballers by master id, barcode footballers by their own id). A footballer is received as a new
// owned one (refused while the same footballer is held or the team is full), as a level-up of the
// one owned, or past its level cap with a level-up stone; a friend's present costs club money to
// receive. Footballers can also be sold or sent on to a friend. What leaves the box is kept in the
// received or sent history.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		const long ITEM = 1, PC_FOOTBALLER = 2, BC_FOOTBALLER = 3, PRESENT = 1;

		/// <summary>The gifts: {"id", "target_type" (1 item, 2 PC, 3 barcode), "target_id", "name", "cnt", "reason_id" (1 a friend's present)}.</summary>
		public JsonArray user_box = new JsonArray();
		/// <summary>What left the box: {"name", "cnt", "user_name" (sent to), "created_at", "is_send"}.</summary>
		public JsonArray user_box_histories = new JsonArray();
		/// <summary>
		/// Footballer facts by id (barcode footballers by their own): "sell_price", "sell_item_id", "sell_item_count",
		/// "commonData" (the master row's id, name, position_id, nationality_id, playing_year, rarity_id, person) and
		/// "dynamicData" (the stats of one who joins).
		/// </summary>
		public JsonObject footballer_master = new JsonObject();
		/// <summary>A present's costs by "footballer type (1 PC, 2 barcode)_rarity": "receive_cost", "present_sale_price".</summary>
		public JsonObject present_costs = new JsonObject();
		public long barcode_sell_price;
		/// <summary>The level cap of a footballer who joins, and how far a stone raises it.</summary>
		public long level_max;
		public long exceed_level_limit;
		/// <summary>How many footballers the team holds at most.</summary>
		public long max_user_footballers;
		/// <summary>Other users' names by id.</summary>
		public JsonObject user_names = new JsonObject();

		JsonObject BoxItem(Request request)
		{
			long id = request.Long("user_box_id");
			return (JsonObject)user_box.FirstOrDefault(g => Num(g, "id") == id);
		}

		static bool IsFootballer(JsonNode gift)
		{
			return Num(gift, "target_type") == PC_FOOTBALLER || Num(gift, "target_type") == BC_FOOTBALLER;
		}

		/// <summary>The present's costs row: barcode footballers go by rarity 1.</summary>
		JsonNode PresentCost(JsonNode gift)
		{
			bool pc = Num(gift, "target_type") == PC_FOOTBALLER;
			long rarity = pc ? Num(footballer_master[Num(gift, "target_id").ToString()]["commonData"], "rarity_id") : 1;
			return present_costs[(pc ? 1 : 2) + "_" + rarity];
		}

		/// <summary>The owned footballer the gift duplicates (same footballer and type), or null.</summary>
		JsonObject OwnedLike(JsonNode gift)
		{
			long type = Num(gift, "target_type") == PC_FOOTBALLER ? 1 : 2;
			return (JsonObject)user_footballers.FirstOrDefault(f => Num(f, "footballer_id") == Num(gift, "target_id") && Num(f, "footballer_type") == type);
		}

		/// <summary>Takes a present's receive cost; false when the club money is short.</summary>
		bool PayPresent(JsonNode gift)
		{
			if (Num(gift, "reason_id") != PRESENT) return true;
			long cost = Num(PresentCost(gift), "receive_cost");
			if (Num(user, "game_point") < cost) return false;
			user["game_point"] = Num(user, "game_point") - cost;
			return true;
		}

		void TakeOut(JsonNode gift, string userName)
		{
			user_box.Remove(gift);
			CountBox();
			user_box_histories.Add(new JsonObject {
				["name"] = (string)gift["name"], ["cnt"] = Num(gift, "cnt"), ["user_name"] = userName,
				["created_at"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), ["is_send"] = userName == null ? 0L : 1L,
			});
		}

		void CountBox()
		{
			user["user_box_cnt"] = (long)user_box.Count;
		}

		/// <summary>The user's field for an item of a currency category (1 friend points, 2 BFB points, 3 club money), else null.</summary>
		string Currency(JsonNode gift)
		{
			long category = Num(items[Num(gift, "target_id").ToString()], "category_id");
			return category == 1 ? "greeting_point" : category == 2 ? "Money" : category == 3 ? "game_point" : null;
		}

		/// <summary>Adds an item gift to its currency or to the item stacks.</summary>
		void CreditItem(JsonNode gift)
		{
			string id = Num(gift, "target_id").ToString();
			string field = Currency(gift);
			if (field != null) user[field] = Num(user, field) + Num(gift, "cnt");
			else Stacks[id] = Held(Num(gift, "target_id")) + Num(gift, "cnt");
		}

		[Handler("get_user_box_items")]
		object GetUserBoxItems(Request request)
		{
			var page = new JsonArray(user_box.Skip((int)request.Long("offset")).Take((int)request.Long("count")).Select(g => g.DeepClone()).ToArray());
			return Reply("user_box_items", page, "user_box_cnt", user_box.Count);
		}

		[Handler("receive_user_box_item")]
		object ReceiveUserBoxItem(Request request)
		{
			JsonObject gift = BoxItem(request);
			if (gift == null) return Server.Status(Codes.USER_BOX_ITEM_NOT_FOUND);
			JsonNode held = IsFootballer(gift) ? user_footballers.FirstOrDefault(f => Num(f, "footballer_id") == Num(gift, "target_id")) : null;
			if (held != null) return Server.Status(Num(held, "footballer_type") == 2 ? Codes.HAS_SAME_BARCODE_FOOTBALLER : Codes.HAS_SAME_FOOTBALLER);
			if (IsFootballer(gift) && user_footballers.Count >= max_user_footballers) return Server.Status(Codes.TOO_MANY_USER_FOOTBALLERS);
			if (!PayPresent(gift)) return Server.Status(Codes.NOT_ENOUGH_GAME_POINT);
			JsonObject footballer = null;
			if (IsFootballer(gift)) {
				footballer = Join(Num(gift, "target_id"), Num(gift, "target_type") == PC_FOOTBALLER ? 1L : 2L);
			}
			else {
				CreditItem(gift);
			}
			TakeOut(gift, null);
			return Reply("user", user, "user_footballer", footballer);
		}

		/// <summary>The owned duplicate goes up a level; with a stone (item_id) only when at its cap, which the stone raises.</summary>
		object LevelUp(Request request, bool exceed)
		{
			JsonObject gift = BoxItem(request);
			if (gift == null) return Server.Status(Codes.USER_BOX_ITEM_NOT_FOUND);
			JsonObject footballer = IsFootballer(gift) ? OwnedLike(gift) : null;
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			long level = Num(footballer, "level"), stone = request.Long("item_id");
			bool atCap = level >= Num(footballer, "levelMax");
			if (exceed && (!atCap || Num(footballer, "is_extra_level") == 1)) return Server.Status(Codes.USER_BOX_RAISED_LEVEL);
			if (!exceed && atCap) return Server.Status(Codes.USE_ITEM_FOOTBALLER_MAX_LEVEL);
			if (exceed && Held(stone) <= 0) return Server.Status(Codes.ITEM_COUNT_NOT_ENOUGH);
			if (!PayPresent(gift)) return Server.Status(Codes.NOT_ENOUGH_GAME_POINT);
			if (exceed) {
				Consume(stone);
				footballer["levelMax"] = Num(footballer, "levelMax") + exceed_level_limit;
				footballer["is_extra_level"] = 1L;
			}
			footballer["level"] = level + 1;
			TakeOut(gift, null);
			return Reply("user", user, "user_footballer", footballer, "old_level", level, "new_level", level + 1);
		}

		[Handler("receive_user_box_item_with_levelup")]
		object ReceiveUserBoxItemWithLevelup(Request request)
		{
			return LevelUp(request, false);
		}

		[Handler("receive_user_box_item_with_exceed_limit")]
		object ReceiveUserBoxItemWithExceedLimit(Request request)
		{
			return LevelUp(request, true);
		}

		/// <summary>Takes the friend point and BFB point gifts among the ids; the others stay in the box.</summary>
		[Handler("receive_multi_user_box_item")]
		object ReceiveMultiUserBoxItem(Request request)
		{
			var ids = JsonNode.Parse(request.Text("user_box_ids") ?? "[]").AsArray().Select(n => (long)n).ToList();
			var received = new JsonArray();
			long money = 0, point = 0;
			foreach (JsonNode gift in user_box.ToArray()) {
				string field = Num(gift, "target_type") == ITEM ? Currency(gift) : null;
				if (!ids.Contains(Num(gift, "id")) || (field != "Money" && field != "greeting_point")) continue;
				if (field == "Money") money += Num(gift, "cnt");
				else point += Num(gift, "cnt");
				CreditItem(gift);
				received.Add(Num(gift, "id"));
				TakeOut(gift, null);
			}
			return Reply("user", user, "success_received_ids", received, "total_money", money, "total_point", point);
		}

		/// <summary>return_type 0: the sale price in club money (a present's own price for a present); 1: a PC footballer's sell item.</summary>
		[Handler("sell_user_box_item")]
		object SellUserBoxItem(Request request)
		{
			JsonObject gift = BoxItem(request);
			if (gift == null) return Server.Status(Codes.USER_BOX_ITEM_NOT_FOUND);
			if (!IsFootballer(gift)) return Server.Status(Codes.ITEM_CANNOT_SELL);
			JsonNode master = footballer_master[Num(gift, "target_id").ToString()];
			bool pc = Num(gift, "target_type") == PC_FOOTBALLER;
			long gamePoint = 0, itemId = 0, itemCount = 0;
			if (request.Long("return_type") == 1) {
				if (!pc || Num(master, "sell_item_count") <= 0) return Server.Status(Codes.ITEM_CANNOT_SELL);
				itemId = Num(master, "sell_item_id");
				itemCount = Num(master, "sell_item_count");
				Stacks[itemId.ToString()] = Held(itemId) + itemCount;
			}
			else {
				long price = Num(gift, "reason_id") == PRESENT ? Num(PresentCost(gift), "present_sale_price") : pc ? Num(master, "sell_price") : barcode_sell_price;
				gamePoint = Num(user, "game_point") + price;
				user["game_point"] = gamePoint;
			}
			TakeOut(gift, null);
			return Reply("game_point", gamePoint, "item_id", itemId, "item_count", itemCount);
		}

		[Handler("get_user_box_histories")]
		object GetUserBoxHistories(Request request)
		{
			long isSend = request.Long("is_send");
			return Reply("histories", new JsonArray(user_box_histories.Where(h => Num(h, "is_send") == isSend).Select(h => h.DeepClone()).ToArray()));
		}

		[Handler("send_gift_from_user_box")]
		object SendGiftFromUserBox(Request request)
		{
			JsonObject gift = BoxItem(request);
			long to = request.Long("to_user_id");
			if (gift == null) return Server.Status(Codes.USER_BOX_ITEM_NOT_FOUND);
			if (!IsFootballer(gift)) return Server.Status(Codes.ITEM_CANNOT_GIFT_STATE);
			if (!friends.Contains(to)) return Server.Status(Codes.NOT_FRIEND);
			TakeOut(gift, (string)user_names[to.ToString()]);
			return Reply("user", user);
		}

		[Handler("get_friendships")]
		object GetFriendships(Request request)
		{
			return Reply("friendships", new JsonArray(friends.Select(id => new JsonObject { ["user_id"] = id, ["name"] = (string)user_names[id.ToString()] }).ToArray()));
		}
	}
}
