using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Draws eleven players from an eleven gacha (one from its high group, ten from its low group),
	/// paying requestCost. Each draw's result comes as an ElevenData.
	/// </summary>
	public class MessagePlayGachaEleven : Message
	{
		[JsonSerializable]
		public class ElevenData
		{
			/// <summary>A MessagePlayGacha.Status value.</summary>
			public int gacha_result;
			public int pc_footballer_id;
			/// <summary>Only when the player joined the team; else null.</summary>
			public OwnedFootballerData user_footballer;
		}

		private int gachaGroupId;
		private int requestCost;

		public List<ElevenData> ElevenDataList { get; private set; }
		public TeamData TeamData { get; private set; }
		public UserData MyData { get; private set; }
		public bool IsNgDiffPoint { get; private set; }

		public MessagePlayGachaEleven(Callback callback, int gachaGroupId, int requestCost)
			:	base(Command.PlayGachaEleven, callback)
		{
			this.gachaGroupId = gachaGroupId;
			this.requestCost = requestCost;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add(KeyParam.gacha_group_id, gachaGroupId);
			data.Add(KeyParam.request_cost, requestCost);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			IsNgDiffPoint = MessagePlayGacha.IsDiffPoint(statusCode);
			if (!success) {
				return false;
			}
			List<ElevenData> results;
			TeamData team;
			UserData user;
			if (!GetData(data, KeyParam.eleven_results, out results)
				|| !MessageUseLevelupItem.GetTeamData(data, out team)
				|| !MessageUseItem.GetUserData(data, out user)) {
				return false;
			}
			ElevenDataList = results;
			TeamData = team;
			MyData = user;
			return true;
		}
	}
}
