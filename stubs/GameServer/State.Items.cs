// Part of the game server stand-in: using items (consumables and the footballer items). An item is
// taken from the user's item_stacks only when its use succeeds.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		/// <summary>Item master by id: "category_id" (Item.json's); "use" is the command that uses it; "exp" and "skill_id" its effect.</summary>
		public JsonObject items;
		/// <summary>Experience that makes one level.</summary>
		public long exp_per_level;

		JsonObject Stacks { get { return (JsonObject)user["item_stacks"]; } }

		long Held(long itemId)
		{
			return Num(Stacks, itemId.ToString());
		}

		/// <summary>0 when the item is held and is one the command uses; else the refusal's code.</summary>
		int CheckItem(long itemId, string use)
		{
			if (Held(itemId) <= 0) return Codes.ITEM_COUNT_NOT_ENOUGH;
			JsonNode item = items[itemId.ToString()];
			return item != null && (string)item["use"] == use ? Codes.Success : Codes.ITEM_CANNOT_BE_USED;
		}

		/// <summary>A held item the command uses, for the requests that name none; 0 when none is held.</summary>
		long FindItem(string use)
		{
			foreach (var item in items) {
				if ((string)item.Value["use"] == use && Held(long.Parse(item.Key)) > 0) return long.Parse(item.Key);
			}
			return 0;
		}

		void Consume(long itemId)
		{
			Stacks[itemId.ToString()] = Held(itemId) - 1;
		}

		[Handler("use_item")]
		object UseItem(Request request)
		{
			long itemId = request.Long("item_id");
			int code = CheckItem(itemId, "use_item");
			if (code != Codes.Success) return Server.Status(code);
			Consume(itemId);
			return Reply("user", user);
		}

		[Handler("use_item_footballer_level_up")]
		object UseLevelupItem(Request request)
		{
			JsonObject footballer = Footballer(request.Long("user_footballer_id"));
			long itemId = FindItem("use_item_footballer_level_up");
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			if (itemId == 0) return Server.Status(Codes.ITEM_COUNT_NOT_ENOUGH);
			if (Num(footballer, "level") >= Num(footballer, "levelMax")) return Server.Status(Codes.USE_ITEM_FOOTBALLER_MAX_LEVEL);
			footballer["level"] = Num(footballer, "level") + 1;
			Consume(itemId);
			return TeamReply();
		}

		/// <summary>Returns the bonus points given to the footballer's status to the unassigned ones.</summary>
		[Handler("use_item_footballer_status_reset")]
		object UseStatusResetItem(Request request)
		{
			JsonObject footballer = Footballer(request.Long("user_footballer_id"));
			long itemId = FindItem("use_item_footballer_status_reset");
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			if (itemId == 0) return Server.Status(Codes.ITEM_COUNT_NOT_ENOUGH);
			if (Num(footballer, "status_bonus") == 0) return Server.Status(Codes.USE_ITEM_FOOTBALLER_NO_STATUS_BONUS);
			footballer["bonus_point"] = Num(footballer, "bonus_point") + Num(footballer, "status_bonus");
			footballer["status_bonus"] = 0L;
			Consume(itemId);
			return TeamReply();
		}

		/// <summary>exec 0 previews the footballer after the item ("status") and changes nothing; 1 applies it.</summary>
		[Handler("use_item_footballer_experience_up")]
		object UseExperienceItem(Request request)
		{
			JsonObject footballer = Footballer(request.Long("user_footballer_id"));
			long itemId = request.Long("item_id"), exec = request.Long("exec");
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			int code = CheckItem(itemId, "use_item_footballer_experience_up");
			if (code != Codes.Success) return Server.Status(code);
			if (exec != 0 && exec != 1) return Server.Status(Codes.INVALID_REQUEST_PARAMETER);
			if (Num(footballer, "level") >= Num(footballer, "levelMax")) return Server.Status(Codes.USE_ITEM_FOOTBALLER_MAX_LEVEL);
			JsonObject target = exec == 1 ? footballer : (JsonObject)footballer.DeepClone();
			long exp = Num(target, "exp") + Num(items[itemId.ToString()], "exp"), level = Num(target, "level");
			while (exp >= exp_per_level && level < Num(target, "levelMax")) {
				exp -= exp_per_level;
				level++;
			}
			target["exp"] = exp;
			target["level"] = level;
			if (exec == 1) Consume(itemId);
			return TeamReply("status", target);
		}

		/// <summary>Puts the item's skill in the slot asked for (1 to 3).</summary>
		[Handler("use_item_footballer_give_skill")]
		object UseGiveSkillItem(Request request)
		{
			JsonObject footballer = Footballer(request.Long("user_footballer_id"));
			long itemId = request.Long("item_id"), slot = request.Long("skill_slot_number");
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			int code = CheckItem(itemId, "use_item_footballer_give_skill");
			if (code != Codes.Success) return Server.Status(code);
			if (slot < 1 || slot > 3) return Server.Status(Codes.INVALID_REQUEST_PARAMETER);
			footballer["skill_id" + slot] = Num(items[itemId.ToString()], "skill_id");
			Consume(itemId);
			return TeamReply();
		}

		/// <summary>Removes the skill in the last filled slot.</summary>
		[Handler("use_item_footballer_del_skill")]
		object UseDelSkillItem(Request request)
		{
			JsonObject footballer = Footballer(request.Long("user_footballer_id"));
			long itemId = request.Long("item_id");
			if (footballer == null) return Server.Status(Codes.USER_FOOTBALLER_NOT_FOUND);
			int code = CheckItem(itemId, "use_item_footballer_del_skill");
			if (code != Codes.Success) return Server.Status(code);
			for (int slot = 3; slot >= 1; slot--) {
				if (Num(footballer, "skill_id" + slot) != 0) {
					footballer["skill_id" + slot] = 0L;
					Consume(itemId);
					return TeamReply();
				}
			}
			return Server.Status(Codes.ITEM_NEED_NOT_BE_USED);
		}
	}
}
