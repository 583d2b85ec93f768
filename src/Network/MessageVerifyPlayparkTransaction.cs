/*
 * Verifies a payment transaction by sending its id and token, then reads the transaction status
 * and the updated user. On failure the status code is turned into two flags, not found and
 * verification failed. On success the numeric status is cast to TransactionStatus and the user is
 * parsed. IsRecovering is only stored for the caller to read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageVerifyPlayparkTransaction : Message
	{
		public enum TransactionStatus
		{
			CREATED = 0,
			VERIFIED = 1,
			SUCCUSS = 2,
			FAILURE = 3
		}
		
		public bool IsRecovering { get; private set; }
		public bool IsNotFound { get; private set; }
		public bool IsVerifyFailed { get; private set; }
		public string TransactionId { get; private set; }
		public string Token { get; private set; }
		public TransactionStatus Status { get; private set; }
		public UserData User { get; private set; }

		public MessageVerifyPlayparkTransaction(Callback callback, string transactionId, string token, bool isRecovering, CallbackErrorDialog callbackErrorDialog = null)
			:	base(Command.VerifyPlayparkTransaction, callback, callbackErrorDialog)
		{
			TransactionId = transactionId;
			Token = token;
			IsRecovering = isRecovering;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = new Dictionary<string, object>();
			data.Add(KeyParam.transaction_id, TransactionId);
			data.Add(KeyParam.token, Token);

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) {
				// Both flags are recomputed on each failure from a single status code, so at most
				// one of them is true.
				IsNotFound = statusCode == Network.StatusCode.PLAYPARK_TRANSACTION_ID_NOT_FOUND;
				IsVerifyFailed = statusCode == Network.StatusCode.VERIFY_PLAYPARK_TRANSACTION_FAILED;
				return false;
			}
			int statusNumber;
			// The status is read from the literal key "status", not from a KeyParam constant.
			if (!GetData(data, "status", out statusNumber)) {
				return false;
			}
			UserData user;
			if (!JsonHelper.FromJson<UserData>(data, out user, KeyParam.user)) {
				return false;
			}
			// The properties are assigned only after both reads succeed, so a partial response
			// leaves them unchanged.
			IsSuccess = success;
			// A number outside 0 to 3 is still cast and gives an unnamed TransactionStatus value.
			Status = (TransactionStatus)statusNumber;
			User = user;
			return true;
		}

	}
}
