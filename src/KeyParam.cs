/// <summary>
/// サーバーとやりとりする JSON のキー名。
/// </summary>
public static class KeyParam
{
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
}
