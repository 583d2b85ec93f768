/*
 * Spends an item to give a skill to an owned footballer in a chosen skill slot, then reads back
 * the updated team, owned footballers and formation ids. The three request values travel in a
 * cRequestGiveSkill object, built either from raw values or supplied ready-made. SendContent
 * copies them into the body, or returns false when that object is null. The callback runs the
 * static parsers in order and stops at the first failure. Each parser returns test data or an
 * empty collection when NetworkTest.IsTest is set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Holds the three values sent when giving a skill. ToString wraps them in a Unity rich-text
	/// color tag for the console.
	/// </summary>
	public class cRequestGiveSkill
	{
		public long user_footballer_id;
		public int item_id;
		public int skill_slot_number;
		public cRequestGiveSkill(long in_user_footballer_id, int in_item_id, int in_skill_slot_number)
		{
			user_footballer_id = in_user_footballer_id;
			item_id = in_item_id;
			skill_slot_number = in_skill_slot_number;
		}
		public override string ToString()
		{
			return "<color=lime>user_footballer_id = " + user_footballer_id + " item_id = " + item_id + " skill_slot_number = " + skill_slot_number + "</color>";
		}
	}
	
	public class MessageUseItemFootballerGiveSkill : Message
	{
		/// <summary>
		/// Builds the request object from the raw values and logs it.
		/// </summary>
		public MessageUseItemFootballerGiveSkill(Callback in_callback, long in_user_footballer_id, int in_item_id, int in_skill_slot_number, CallbackErrorDialog callbackErrorDialog = null)
		: base(Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog)
        {
            RequestGiveSkill = new cRequestGiveSkill(in_user_footballer_id, in_item_id, in_skill_slot_number);
			UnityEngine.Debug.Log(RequestGiveSkill.ToString());
        }

		/// <summary>
		/// Takes a prebuilt request object. A null one is stored as it is, and SendContent then
		/// returns false.
		/// </summary>
		public MessageUseItemFootballerGiveSkill(Callback in_callback, cRequestGiveSkill in_cRequestSkill, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetUseItemFootballerGiveSkill, in_callback, callbackErrorDialog)
        {
            RequestGiveSkill = in_cRequestSkill;
			UnityEngine.Debug.Log(RequestGiveSkill);
        }

		public cRequestGiveSkill RequestGiveSkill { get; private set; }
		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// A null request object means there is nothing to send, so false is returned and data
			// is left untouched.
			if(RequestGiveSkill != null){
				data = new Dictionary<string, object>();
				data.Add(KeyParam.user_footballer_id, RequestGiveSkill.user_footballer_id);
				data.Add(KeyParam.item_id, RequestGiveSkill.item_id);
				// The slot number is passed through unchecked; any range rule belongs to the
				// server.
				data.Add(KeyParam.skill_slot_number, RequestGiveSkill.skill_slot_number);
			}else{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// success is not checked first, so the result depends only on whether all three parsers
		/// find their keys.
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
			// Cleared first so a failed read cannot leave a partial team behind.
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

				// One entry that is not a dictionary, or that FromJson rejects, fails the whole
				// map.
				foreach (var footballerSource in footballerSources) {
					var fdata = footballerSource as IDictionary;
					if (fdata == null) {
						UnityEngine.Debug.LogWarning("wrong footballerSource");
						return false;
					}
					OwnedFootballerData footballer;
					if (!JsonHelper.FromJson(fdata, out footballer)) {
						return false;
					}
					// Keys are footballer ids, so two entries with the same id make Add throw
					// rather than return false.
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
				// The try covers the whole loop, so one bad element discards every id converted so
				// far.
				try {
					foreach (var no in idnt) {
						// Convert.ToInt32 turns 2, 2.0 or "2" into 2. A non-numeric or
						// out-of-range value throws and ends in the catch below.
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
	}
}
