/*
 * Uses a status reset item on one owned footballer and reads back the updated team, owned
 * footballers and formation ids. The constructor stores the target id, and SendContent sends it as
 * the only body value. A successful callback runs the three static parsers in a fixed order. The
 * first failure stops the chain, and later properties keep their previous values. In test mode the
 * parsers give test data or empty collections without reading the response.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;

namespace Network
{
    /// <summary>
    /// ステータスリセットアイテムを使用する
    /// </summary>
    public class MessageUseStatusResetItem : Message
    {
        public MessageUseStatusResetItem(Callback callback, long user_footballer_id)
			:	base(Command.UseStatusResetItem, callback){
			// The target id is fixed at construction and cannot change afterwards.
			TargetId = user_footballer_id;
		}

		public long TargetId { get; private set; }
		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			// The body is rebuilt on each send, and 0 is passed through without a check.
			data = new Dictionary<string, object>();
			data.Add(KeyParam.user_footballer_id, TargetId);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// When the request fails, nothing is parsed and the earlier results stay in place.
			if (!success) {
				return false;
			}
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
				// The team is read from the user_team key; in test mode a test TeamData is built
				// instead.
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

				// Every element must be a dictionary accepted by FromJson; one bad element fails
				// the whole result, and footballers stays null.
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
					// Footballer ids become the keys, so a duplicate id throws from Add instead of
					// returning false.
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
				// Because the try wraps the whole loop, one bad element, or a null list, discards
				// every id converted so far and returns false.
				try {
					foreach (var no in idnt) {
						// Convert.ToInt32 maps 7, 7.0 and "7" to 7; non-numeric or out-of-range
						// values throw.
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
