// Stand-in for the backend's receipt validation ("validate/google", "validate/apple"): a receipt is verified only when the store issued its transaction id; verified purchases make up the purchase summary.
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	public static partial class GameServer
	{
		// For the billing stand-in: a transaction id the store issued (nothing in the game calls this).
		internal static void IssuedReceipt(string transactionId)
		{
			Store.IssuedReceipts.Add(transactionId);
			Answer(null);
		}

		private static JObject Validate(JObject r)
		{
			string tx = (string)r["transactionId"];
			if (string.IsNullOrEmpty(tx) || !Store.IssuedReceipts.Contains(tx))
				return Refused(2, "Receipt not issued by the store: " + tx);

			Store.Purchases[tx] = new JObject { ["advId"] = r["advId"], ["gameId"] = r["gameId"], ["productId"] = r["productId"], ["amount"] = r["amount"] };
			return new JObject { ["Status"] = 0, ["Data"] = new JObject { ["IsTest"] = false } };
		}
	}
}
