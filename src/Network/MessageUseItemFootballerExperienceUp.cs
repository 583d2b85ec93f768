/*
 * Uses an experience item on an owned footballer, either as a dry run or for real depending on
 * exec. It then reads the resulting team, owned footballers, formation ids and the target
 * footballer's status. SendContent sends the footballer id, item id and exec as an int, and
 * refuses a zero footballer id. The callback checks success first, then fills the four result
 * properties in order. It stops at the first parse that fails, leaving later properties with their
 * previous values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageUseItemFootballerExperienceUp : Message
	{
		public UserData user;

		public MessageUseItemFootballerExperienceUp(Callback callback, long user_footballer_id, int item_id, ItemUtilizationMethod exec, CallbackErrorDialog callbackErrorDialog = null)
            :	base(Command.UseItemFootballerExperienceUp, callback, callbackErrorDialog)
		{
			this.user_footballer_id = user_footballer_id;
			this.item_id = item_id;
			this.exec = exec;
		}
		
		public long user_footballer_id { get; protected set; }
		public int item_id { get; protected set; }
		public ItemUtilizationMethod exec { get; protected set; }
        /// <summary>
        /// Sent as its integer value. DryRun is 0, and ConsumeActually is 1 because it follows
        /// DryRun without an explicit value.
        /// </summary>
        public enum ItemUtilizationMethod
        {
            /// <summary>
            /// 使ったとき何がおこるかのシミュレーション
            /// </summary>
            DryRun = 0,
            /// <summary>
            ///  実際に使う
            /// </summary>
            ConsumeActually,
        }


		public TeamData TeamData { get; private set; }
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
		public List<int> Formations { get; private set; }
		public OwnedFootballerData TargetFootballer { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			UnityEngine.Debug.LogError(exec);
			// A zero footballer id returns false, so no body is built.
			if(user_footballer_id != 0){
				data = new Dictionary<string, object>();
				data.Add(KeyParam.user_footballer_id, user_footballer_id);
				data.Add(KeyParam.item_id, item_id);
				// The enum is cast so the body carries 0 or 1 instead of a member name.
				data.Add(KeyParam.exec, (int)exec);

			}else{
				return false;
			}
			
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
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
			{
				OwnedFootballerData targetFootballer;
				// The target footballer is read from the status key. Unlike the other three parts,
				// it has no test-mode fallback, so in test mode it still depends on the response.
				if (!JsonHelper.FromJson(data, out targetFootballer, KeyParam.status)) {
					return false;
				}
				TargetFootballer = targetFootballer;
			}
			return true;
		}
		
		public static bool GetTeamData(IDictionary data, out TeamData team)
		{
			// Null first so that a failed FromJson call never leaves a partly read value for the
			// caller.
			team = null;// 最初に初期化しておく

			if (!NetworkTest.IsTest){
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

				// Each element must be a dictionary that FromJson accepts; otherwise the whole
				// result fails and footballers stays null.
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
					// Keys are footballer ids; a repeated id makes Dictionary.Add throw instead of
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
				try {
					// Each element is converted with Convert.ToInt32, so 4.0 or "4" both become 4.
					// Anything unconvertible, including a null list, is caught, logged and
					// reported as false.
					foreach (var no in idnt) {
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
