/*
 * Spends an item to remove a skill from an owned footballer, then reads back the updated team,
 * owned footballers and formation ids. The request carries the footballer id and item id, and a
 * zero footballer id makes SendContent return false. The callback runs the three static parsers in
 * a fixed order and stops at the first failure. Any property not reached keeps its previous value.
 * Each parser falls back to test data or an empty collection when NetworkTest.IsTest is set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageUseItemFootballerDelSkill : Message
	{
		/// <summary>
		/// Fixes the command to GetUseItemFootballerDelSkill. The second overload sends the same
		/// body under a command the caller chooses.
		/// </summary>
		public MessageUseItemFootballerDelSkill(Message.Callback in_callback, long in_user_footballer_id, int in_item_id, Message.CallbackErrorDialog callbackErrorDialog = null)
			: this(Command.GetUseItemFootballerDelSkill, in_callback, in_user_footballer_id, in_item_id, callbackErrorDialog)
		{
		}

		public MessageUseItemFootballerDelSkill(Command command, Message.Callback in_callback, long in_user_footballer_id, int in_item_id, Message.CallbackErrorDialog callbackErrorDialog = null)
			:	base(command, in_callback, callbackErrorDialog)
		{
			user_footballer_id = in_user_footballer_id;
			item_id = in_item_id;
			UnityEngine.Debug.Log("<color=lime>user_footballer_id = " + user_footballer_id + "</color>");
		}

		public long user_footballer_id;
		public int item_id;

		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// A zero id is treated as no target. Returning false marks the request content as
			// unusable, and no body is built.
			if(user_footballer_id != 0){
				data = new Dictionary<string, object>();
				data.Add(KeyParam.user_footballer_id, user_footballer_id);
				data.Add(KeyParam.item_id, item_id);

			}else{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// success is not consulted here; the return value depends only on whether all three
		/// parsers succeed.
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			{
				TeamData team;
				if (!GetTeamData(data, out team)) {
					return false;
				}
				TeamData = team;
			}
			{
				Dictionary<long, OwnedFootballerData> footballers;
				if (!GetOwnedFootballerData(data, out footballers)) {
					return false;
				}
				OwnedFootballers = footballers;
			}
			{
				List<int> formations;
				if (!GetFormationData(data, out formations)) {
					return false;
				}
				Formations = formations;
			}
			return true;
		}
		
		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			team = null;// 最初に初期化しておく

			if (!NetworkTest.IsTest){
				// Reads the team object stored under the user_team key.
				if (!JsonHelper.FromJson<TeamData>(data, out team, KeyParam.user_team))
				{
					return false;
				}
			}else{
				team = new TeamData()
					.SetTest();
			}
			return true;
		}

		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;// 最初に初期化しておく

			if (!NetworkTest.IsTest)
			{
				List<object> footballerSources;
				if (!Message.GetData(data, KeyParam.user_footballers, out footballerSources)) {
					return false;
				}
				var output = new Dictionary<long, OwnedFootballerData>();

				// Each parsed footballer is keyed by its id; Dictionary.Add throws on a duplicate
				// id, and nothing here catches it.
				foreach (var footballerSource in footballerSources) {
					var fdata = footballerSource as IDictionary;
					// A single entry that is not a dictionary fails the whole result, and
					// footballers stays null.
					if (fdata == null) {
						UnityEngine.Debug.LogWarning("wrong footballerSource");
						return false;
					}
					OwnedFootballerData footballer;
					if (!JsonHelper.FromJson(fdata, out footballer)) {
						return false;
					}
					output.Add(footballer.id, footballer);
				}
				footballers = output;
			}else{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			return true;
		}
	
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;// 最初に初期化しておく

			if (!NetworkTest.IsTest){
				List<object> idnt;
				if (!GetData(data, KeyParam.formation_ids, out idnt)) {
					return false;
				}
				var formationIds = new List<int>();
				// A null idnt also ends up here, because the foreach throws inside the try and the
				// exception is caught.
				try {
					foreach (var no in idnt) {
						// Convert.ToInt32 accepts numeric or string forms, so 3, 3.0 and "3" all
						// become 3. A value that cannot be converted, or that is outside the int
						// range, throws and fails the parse.
						formationIds.Add(System.Convert.ToInt32(no));
					}
				}
				catch (System.Exception e) {
					UnityEngine.Debug.LogWarning("wrong formation_ids idnt=[" + idnt + "] e=" + e);
					return false;
				}
				formations = formationIds;
			}else{
				formations = new List<int>();
			}
			return true;
		}


	} // public class MessageUseItemFootballerDelSkill : Message
}
