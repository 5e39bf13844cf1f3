// Stand-in for the backend's "userdevice" call: registers or updates a device (by game and advertiser id) and answers with its record, the game's server config
// (from its config folder, with the operator's additions in the store's GameConfig, and IsTester for an advertiser id the store's Testers list) and the purchase summary.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	public static partial class GameServer
	{
		private static JObject UserDevice(JObject r)
		{
			string game = (string)r["GameId"], adv = (string)r["AdvId"];
			if (string.IsNullOrEmpty(adv))
				return Refused(1, "AdvId is required");

			string key = game + "|" + adv;
			if (!Store.Devices.TryGetValue(key, out JObject device))
				Store.Devices[key] = device = new JObject { ["AdvId"] = adv, ["GameId"] = game };
			var upload = r["ToSaveDevice"] as JObject;
			if (upload != null)
				device.Merge(upload);

			var res = new JObject { ["Status"] = 0 };
			if ((bool?)r["OpGetDevice"] == true || upload != null)
				res["MyDevice"] = device;
			if ((bool?)r["OpGetPurchase"] == true)
				res["MyPurchase"] = new JObject { ["TierValue"] = Store.Purchases.Values.Where(p => (string)p["advId"] == adv).Sum(p => (float)p["amount"]) };
			if ((bool?)r["OpGetGameConfig"] == true)
			{
				string file = Path.Combine(UnityEngine.Resources.Root, (game ?? "").ToLowerInvariant(), "gameconfig", (string)r["ConfigColName"] + ".json");
				var config = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
				config.Merge(Store.GameConfig);
				if (Store.Testers.Contains(adv))
					config["IsTester"] = true;
				if (config.HasValues)
					res["GameConfig"] = config;
			}
			return res;
		}
	}
}
