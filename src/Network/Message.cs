using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Network
{
	/// <summary>
	/// A request to the game's server. Send builds the URL and body through SendContent, posts them
	/// with WWW in a coroutine, reads the reply's status code, then calls CallbackNetworkContent and
	/// the caller's Callback in a later frame.
	/// </summary>
	public class Message
	{
		/// <summary>
		/// Returns true when the caller has handled the result; a failure left unhandled calls the
		/// CallbackErrorDialog.
		/// </summary>
		public delegate bool Callback(Message message);
		public delegate void CallbackErrorDialog(Message message);

		/// <summary>
		/// The server's base URL comes from this environment variable, else the default (loopback).
		/// </summary>
		public const string SERVER_URL_SETTING = "GAME_SERVER_URL";
		const string DEFAULT_SERVER_URL = "http://127.0.0.1:8000/";

		/// <summary>
		/// Runs the send coroutines. Kept across scene loads so a reply is not lost.
		/// </summary>
		class Sender : MonoBehaviour
		{
		}
		static Sender sender;

		Callback callback;
		CallbackErrorDialog callbackErrorDialog;

		public Command Command { get; private set; }
		public bool IsSuccess { get; protected set; }
		public StatusCode StatusCode { get; private set; }

		public Message(Command command, Callback callback)
			: this(command, callback, null)
		{
		}

		public Message(Command command, Callback callback, CallbackErrorDialog callbackErrorDialog)
		{
			Command = command;
			this.callback = callback;
			this.callbackErrorDialog = callbackErrorDialog;
			StatusCode = StatusCode.Non;
		}

		/// <summary>
		/// False when SendContent declines: then nothing is sent and no callback follows.
		/// </summary>
		public bool Send()
		{
			string url = null;
			IDictionary data = null;
			if (!SendContent(ref url, ref data)) {
				return false;
			}
			if (sender == null) {
				var go = new GameObject("Network");
				Object.DontDestroyOnLoad(go);
				sender = go.AddComponent<Sender>();
			}
			sender.StartCoroutine(Post(url, data));
			return true;
		}

		IEnumerator Post(string url, IDictionary data)
		{
			WWW www = data == null ? new WWW(url) : new WWW(url, Encoding.UTF8.GetBytes(JsonHelper.Serialize(data)));
			yield return www;

			IDictionary reply;
			StatusCode = ReadReply(www, out reply);
			bool success = StatusCode == StatusCode.Success;
			IsSuccess = CallbackNetworkContent(success, reply, StatusCode) && success;
			if ((callback == null || !callback(this)) && !IsSuccess && callbackErrorDialog != null) {
				callbackErrorDialog(this);
			}
		}

		static StatusCode ReadReply(WWW www, out IDictionary reply)
		{
			reply = new Dictionary<string, object>();
			if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text)) {
				return StatusCode.NothingHtml;
			}
			IDictionary parsed = null;
			try {
				parsed = JsonHelper.Parse(www.text) as IDictionary;
			}
			catch (System.Exception) {
			}
			if (parsed == null) {
				return StatusCode.WrongJson;
			}
			reply = parsed;
			if (!reply.Contains(KeyParam.status_code)) {
				return StatusCode.NothingStatusCode;
			}
			int statusNumber;
			if (!GetData(reply, KeyParam.status_code, out statusNumber)) {
				return StatusCode.WrongStatusCode;
			}
			return StatusCodeUtil.Change(statusNumber);
		}

		/// <summary>
		/// Sets the URL and the body (null: nothing in the body). False sends nothing.
		/// </summary>
		protected virtual bool SendContent(ref string url, ref IDictionary data)
		{
			return false;
		}

		/// <summary>
		/// Reads the reply. The result, together with success, becomes IsSuccess.
		/// </summary>
		protected virtual bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}

		/// <summary>
		/// The command's path under the server's base URL, with the user's id as the query.
		/// </summary>
		protected string GetUrlWithBaseParam(Command command)
		{
			string server = System.Environment.GetEnvironmentVariable(SERVER_URL_SETTING);
			if (string.IsNullOrEmpty(server)) {
				server = DEFAULT_SERVER_URL;
			}
			UserData user = GameStateManager.UserData.Value;
			return server.TrimEnd('/') + "/" + LabelAttributeBase.Get<UrlAttribute>(command)
				+ "?" + KeyParam.user_id + "=" + (user != null ? user.id : 0);
		}

		/// <summary>
		/// The standard query carries no more than the base one: no session is kept.
		/// </summary>
		protected string GetUrlWithStandardParam(Command command)
		{
			return GetUrlWithBaseParam(command);
		}

		/// <summary>
		/// data[key] converted to T. False when the key is missing or the value does not convert;
		/// a null value converts (to null or 0).
		/// </summary>
		public static bool GetData<T>(IDictionary data, string key, out T value)
		{
			value = default(T);
			if (data == null || !data.Contains(key)) {
				return false;
			}
			try {
				value = (T)JsonHelper.FromJsonValue(data[key], typeof(T));
			}
			catch (System.Exception) {
				return false;
			}
			return true;
		}
	}
}
