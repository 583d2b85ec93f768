/// <summary>
/// サーバーとやりとりする JSON のキー名。
/// </summary>
public static class KeyParam
{
	/// <summary>
	/// Each value is spelled exactly like its constant's name, so the names double as the JSON
	/// keys. Changing a value changes the key while every use still compiles.
	/// </summary>
	public const string status_code = "status_code";
	public const string status = "status";
	public const string user = "user";
	public const string user_id = "user_id";
	public const string user_team = "user_team";
	public const string user_footballers = "user_footballers";
	public const string user_footballer_id = "user_footballer_id";
	public const string formation_ids = "formation_ids";
	public const string item_id = "item_id";
	public const string exec = "exec";
	public const string skill_slot_number = "skill_slot_number";
	public const string transaction_id = "transaction_id";
	public const string token = "token";
	public const string notifies = "notifies";
	public const string alive_cnt = "alive_cnt";
	/// <summary>
	/// offset, count and filter share their names with the parameters of
	/// InBoxMessenger.sendGetUserBoxItems.
	/// </summary>
	public const string offset = "offset";
	public const string count = "count";
	public const string filter = "filter";
	public const string user_box_items = "user_box_items";
	/// <summary>
	/// user_box_cnt and count are separate keys. The short spelling cnt also appears as a field on
	/// box gifts and history rows.
	/// </summary>
	public const string user_box_cnt = "user_box_cnt";
	public const string user_box_id = "user_box_id";
	public const string user_box_ids = "user_box_ids";
	public const string user_footballer = "user_footballer";
	public const string old_level = "old_level";
	public const string new_level = "new_level";
	public const string success_received_ids = "success_received_ids";
	public const string total_money = "total_money";
	public const string total_point = "total_point";
	public const string return_type = "return_type";
	/// <summary>
	/// game_point matches the UserData field that GachaResultPanel shows as club money.
	/// </summary>
	public const string game_point = "game_point";
	public const string item_count = "item_count";
	public const string is_send = "is_send";
	public const string histories = "histories";
	public const string to_user_id = "to_user_id";
	public const string friendships = "friendships";
	public const string gacha_group_id = "gacha_group_id";
	public const string is_use_my_gold = "is_use_my_gold";
	public const string request_cost = "request_cost";
	/// <summary>
	/// gacha_result and pc_footballer_id match the GatyaHistoryData fields that
	/// GachaPlayerListPanel reads.
	/// </summary>
	public const string gacha_result = "gacha_result";
	public const string pc_footballer_id = "pc_footballer_id";
	public const string gacha_play_histories = "gacha_play_histories";
	public const string campaign = "campaign";
	public const string eleven_results = "eleven_results";
	public const string circle_now = "circle_now";
	public const string stage_now = "stage_now";
}
