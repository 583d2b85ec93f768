// Part of the game server stand-in: gachas. A draw picks one of the group's footballers at random and
// charges the group's price in its currency: friend points (category 1), BFB points (2, 3, 4), club
// money (104) or a ticket item (100, 102, 200). The first play of a group (and, for a "daily" group,
// the first of each day) costs init_price, or nothing for friend points. A cost the request did not
// expect, or a balance short of it, answers GACHA_NG_DIFF_* for that currency. The footballer joins
// the user's footballers; one already owned levels up instead, or is sent to the box as a gift at his
// level cap. Plays are recorded for the play and footballer histories.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		/// <summary>The results a draw answers (the game's MessagePlayGacha.Status).</summary>
		const int JOINED_TEAM = 1, LEVEL_UP = 4, SAME_AND_SEND_TO_BOX = 6;
		const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Gacha groups by id: "category_id", "price", "init_price", "daily" (1: first play of each day
		/// at the first price), "start_at"/"end_at", "footballers" (footballer ids); an eleven group has
		/// "eleven": [high group id, low group id].
		/// </summary>
		public JsonObject gacha_groups = new JsonObject();
		/// <summary>Ticket item ids by category ("100", "102"); "my_gold" is used first for 102 when asked.</summary>
		public JsonObject gacha_tickets = new JsonObject();
		/// <summary>Seconds after midnight when a "daily" gacha's day begins.</summary>
		public long gacha_day_start_seconds;
		/// <summary>When each group was last played (group id → time); campaign plays likewise.</summary>
		public JsonObject gacha_play_histories = new JsonObject();
		public JsonObject gacha_campaign_play_histories = new JsonObject();
		/// <summary>Each drawn footballer, newest first: "id", "gacha_group_id", "pc_footballer_id", "gacha_result", "created_at".</summary>
		public JsonArray gacha_footballer_histories = new JsonArray();
		/// <summary>Item gacha prizes, newest first (the item gacha draws elsewhere).</summary>
		public JsonArray item_gacha_histories = new JsonArray();

		readonly Random gachaRandom = new Random();

		[Handler("get_gacha_play_histories")]
		object GetGachaPlayHistories(Request request)
		{
			JsonObject played = request.Long("campaign") == 1 ? gacha_campaign_play_histories : gacha_play_histories;
			var list = new JsonArray();
			foreach (var p in played) list.Add(new JsonObject { ["gacha_group_id"] = long.Parse(p.Key), ["played_at"] = (string)p.Value });
			return Reply("gacha_play_histories", list);
		}

		[Handler("get_gacha_footballer_histories")]
		object GetGachaFootballerHistories(Request request)
		{
			return Reply("histories", gacha_footballer_histories);
		}

		[Handler("get_item_gacha_history")]
		object GetItemGachaHistory(Request request)
		{
			return Reply("histories", item_gacha_histories);
		}

		[Handler("play_gacha")]
		object PlayGacha(Request request)
		{
			long groupId = request.Long("gacha_group_id");
			JsonObject group = (JsonObject)gacha_groups[groupId.ToString()];
			int code = Charge(group, groupId, request.Long("request_cost"), request.Long("is_use_my_gold") == 1);
			if (code != Codes.Success) return Server.Status(code);
			JsonObject footballer;
			long footballerId = Pick(group), result = Draw(groupId, footballerId, out footballer);
			ClearFirstGachaMission();
			return Reply("gacha_result", result, "pc_footballer_id", footballerId, "user_footballer", footballer,
				"user_team", user_team, "user", user);
		}

		[Handler("play_gacha_eleven")]
		object PlayGachaEleven(Request request)
		{
			long groupId = request.Long("gacha_group_id");
			JsonObject group = (JsonObject)gacha_groups[groupId.ToString()];
			if (group == null || group["eleven"] == null) return Server.Status(Codes.INVALID_REQUEST_PARAMETER);
			int code = Charge(group, groupId, request.Long("request_cost"), false);
			if (code != Codes.Success) return Server.Status(code);
			var results = new JsonArray();
			for (int i = 0; i < 11; i++) {
				JsonObject from = (JsonObject)gacha_groups[group["eleven"][i == 0 ? 0 : 1].ToString()];
				JsonObject footballer;
				long footballerId = Pick(from), result = Draw(groupId, footballerId, out footballer);
				results.Add(new JsonObject { ["gacha_result"] = result, ["pc_footballer_id"] = footballerId, ["user_footballer"] = footballer?.DeepClone() });
			}
			ClearFirstGachaMission();
			return Reply("eleven_results", results, "user_team", user_team, "user", user);
		}

		/// <summary>Takes the play's price from the user; 0, or the refusal's code.</summary>
		int Charge(JsonObject group, long groupId, long requestCost, bool useMyGold)
		{
			if (group == null) return Codes.INVALID_REQUEST_PARAMETER;
			DateTime now = DateTime.Now;
			if (now < Time(group, "start_at", DateTime.MinValue) || now > Time(group, "end_at", DateTime.MaxValue)) return Codes.GACHA_NOT_ACTIVE;
			long category = Num(group, "category_id");
			if (category == 100 || category == 102 || category == 200) {
				long ticket = category == 200 ? Num(group, "payment_item_id") : Num(gacha_tickets, category.ToString());
				if (category == 102 && useMyGold && Held(Num(gacha_tickets, "my_gold")) > 0) ticket = Num(gacha_tickets, "my_gold");
				if (Held(ticket) < Num(group, "price")) return Codes.ITEM_COUNT_NOT_ENOUGH;
				Stacks[ticket.ToString()] = Held(ticket) - Num(group, "price");
			}
			else {
				string balance = category == 1 ? "greeting_point" : category == 104 ? "game_point" : "Money";
				int diff = category == 1 ? Codes.GACHA_NG_DIFF_FRIEND_POINT : category == 104 ? Codes.GACHA_NG_DIFF_CLUB_MOMEY : Codes.GACHA_NG_DIFF_BFB_POINT;
				long cost = !FirstPrice(group, groupId, now) ? Num(group, "price") : category == 1 ? 0 : Num(group, "init_price");
				if (cost != requestCost || Num(user, balance) < cost) return diff;
				user[balance] = Num(user, balance) - cost;
			}
			gacha_play_histories[groupId.ToString()] = now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
			return Codes.Success;
		}

		/// <summary>Not played yet, or a daily group not played yet on this (shifted) day.</summary>
		bool FirstPrice(JsonObject group, long groupId, DateTime now)
		{
			JsonNode played = gacha_play_histories[groupId.ToString()];
			if (played == null) return true;
			TimeSpan shift = TimeSpan.FromSeconds(gacha_day_start_seconds);
			return Num(group, "daily") == 1 && DateTime.Parse((string)played, CultureInfo.InvariantCulture).Subtract(shift).Date != now.Subtract(shift).Date;
		}

		static DateTime Time(JsonObject node, string key, DateTime missing)
		{
			return node[key] == null ? missing : DateTime.Parse((string)node[key], CultureInfo.InvariantCulture);
		}

		long Pick(JsonObject group)
		{
			JsonArray footballers = (JsonArray)group["footballers"];
			return footballers[gachaRandom.Next(footballers.Count)].GetValue<long>();
		}

		/// <summary>Gives the user the footballer (joined is the new footballer, else null) and records it.</summary>
		long Draw(long groupId, long footballerId, out JsonObject joined)
		{
			joined = null;
			JsonObject owned = (JsonObject)user_footballers.FirstOrDefault(f => Num(f, "footballer_id") == footballerId);
			long result;
			if (owned == null) {
				joined = Join(footballerId, 1L);
				result = JOINED_TEAM;
			}
			else if (Num(owned, "level") < Num(owned, "levelMax")) {
				owned["level"] = Num(owned, "level") + 1;
				result = LEVEL_UP;
			}
			else {
				user_box.Add(new JsonObject {
					["id"] = user_box.Select(g => Num(g, "id")).DefaultIfEmpty().Max() + 1, ["target_type"] = PC_FOOTBALLER, ["target_id"] = footballerId,
					["name"] = (string)footballer_master[footballerId.ToString()]["commonData"]["name"], ["cnt"] = 1L, ["reason_id"] = 0L
				});
				CountBox();
				result = SAME_AND_SEND_TO_BOX;
			}
			gacha_footballer_histories.Insert(0, new JsonObject {
				["id"] = (long)gacha_footballer_histories.Count + 1, ["gacha_group_id"] = groupId, ["pc_footballer_id"] = footballerId,
				["gacha_result"] = result, ["created_at"] = DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture)
			});
			return result;
		}

		/// <summary>With the mission panel registered (tutorial2 progress 1), the first gacha clears mission 1.</summary>
		void ClearFirstGachaMission()
		{
			JsonNode tutorial2 = user["tutorial2"];
			if (Num(tutorial2, "progress") != 1) return;
			JsonArray clear = (JsonArray)tutorial2["clear_missions"];
			if (!clear.Any(m => m.GetValue<long>() == 1)) clear.Add(1L);
		}
	}
}
