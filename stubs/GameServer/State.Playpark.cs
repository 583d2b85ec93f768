// Part of the game server stand-in: Playpark purchase verification (billing). A transaction is
// never paid here: only a test's own in-process call to MarkPaid makes one paid, and nothing the
// game sends can.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class State
	{
		const int TRANSACTION_STATUS_SUCCESS = 2;

		/// <summary>Created transactions by id: {"money": the BFB points it buys}.</summary>
		public JsonObject playpark_transactions = new JsonObject();
		readonly HashSet<string> paidTransactions = new HashSet<string>();
		readonly HashSet<string> usedTransactions = new HashSet<string>();

		public void MarkPaid(string transactionId)
		{
			lock (this) paidTransactions.Add(transactionId);
		}

		[Handler("verify_playpark_transaction")]
		object VerifyPlayparkTransaction(Request request)
		{
			string id = request.Text("transaction_id");
			if (id == null || !playpark_transactions.ContainsKey(id)) return Server.Status(Codes.PLAYPARK_TRANSACTION_ID_NOT_FOUND);
			if (usedTransactions.Contains(id)) return Server.Status(Codes.PLAYPARK_TRANSACTION_ID_ALREADY_USED);
			if (!paidTransactions.Contains(id)) return Server.Status(Codes.VERIFY_PLAYPARK_TRANSACTION_FAILED);
			usedTransactions.Add(id);
			user["Money"] = Num(user, "Money") + Num(playpark_transactions[id], "money");
			return Reply("status", TRANSACTION_STATUS_SUCCESS, "user", user);
		}
	}
}
