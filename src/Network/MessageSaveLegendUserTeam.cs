/*
 * Saves the team for a legend mission. SendContent posts the team as JSON together with the circle
 * and stage currently held in GameStateManager.LegendInfo, so those values must be set before
 * sending. The reply body is never read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// レジェンドミッション用のチーム編成を保存する
	/// </summary>
	public class MessageSaveLegendUserTeam : Message
	{
		private TeamData teamData;

		public StatusCode status_Code { get; private set; }

		public MessageSaveLegendUserTeam(Callback callback, TeamData team)
			: base(Command.SaveLegendUserTeam, callback)
		{
			teamData = team;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = new Dictionary<string, object>();
			data.Add(KeyParam.user_team, JsonHelper.ToJson(teamData));
			// どのミッションのチームか (今挑んでいるサークルとステージ)
			data.Add(KeyParam.circle_now, GameStateManager.LegendInfo.Value.circle_now);
			data.Add(KeyParam.stage_now, GameStateManager.LegendInfo.Value.stage_now);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// This is stored before the success check, so the status code is also kept when the
			// call fails.
			status_Code = statusCode;
			return success;
		}
	}
}
