// Stand-in for the game's backend (its REST API behind an API key, and its AWS Lambda functions): registers the paths and functions the game calls; what they keep lasts in server.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	internal class ServerStore
	{
		public Dictionary<string, JObject> Devices = new Dictionary<string, JObject>();             // "game|advId" -> device record
		public List<JObject> LinkFriends = new List<JObject>();
		public Dictionary<string, TourneyRecord> Tourneys = new Dictionary<string, TourneyRecord>(); // tourney id -> tourney
		public Dictionary<string, Dictionary<long, long>> Scores = new Dictionary<string, Dictionary<long, long>>(); // "game|userId" -> level -> best score
		public Dictionary<string, JObject> SocialMaps = new Dictionary<string, JObject>();          // social id -> map
		public Dictionary<string, JObject> UserData = new Dictionary<string, JObject>();            // "game|userId" -> user data
		public HashSet<string> IssuedReceipts = new HashSet<string>();                              // transaction ids the store issued
		public Dictionary<string, JObject> Purchases = new Dictionary<string, JObject>();           // transaction id -> verified purchase
		public Dictionary<string, string> Identities = new Dictionary<string, string>();            // "provider|user" -> Cognito identity id
		public List<string> Testers = new List<string>();                                           // advertiser ids the operator marks as testers
		public JObject GameConfig = new JObject();                                                  // the operator's additions to the served game config (e.g. toAward)
	}

	public static partial class GameServer
	{
		private static ServerStore store;
		private static string storeFile;

		static GameServer()
		{
			Api("userdevice", UserDevice);
			Api("linkfriends/getfriends", GetLinkFriends);
			Api("linkfriends/savelinkfriend", SaveLinkFriend);
			Api("tourney", TourneyCall);
			Api("validate/google", Validate);
			Api("validate/apple", Validate);
			Lambda("SaveScore", payload => Answer(SaveScore(JObject.Parse(payload))));
			Lambda("LoadScore", payload => Answer(LoadScore(JObject.Parse(payload))));
		}

		// The servers' data, read again when the data folder changes (a new install, a new test).
		private static ServerStore Store
		{
			get
			{
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "server.json");
				if (store == null || file != storeFile)
				{
					storeFile = file;
					store = File.Exists(file) ? JsonConvert.DeserializeObject<ServerStore>(File.ReadAllText(file)) : new ServerStore();
				}
				return store;
			}
		}

		// Keeps the store and writes the answer.
		private static string Answer(JObject body)
		{
			File.WriteAllText(storeFile, JsonConvert.SerializeObject(Store));
			return body == null ? "" : body.ToString(Formatting.None);
		}

		private static JObject Refused(int status, string error)
		{
			return new JObject { ["Status"] = status, ["ErrorMessage"] = error };
		}

		// A path of the REST API: the request must carry the API key issued to the game (the key in its MogasAPISetting asset).
		private static void Api(string path, Func<JObject, JObject> handler)
		{
			Route("/prod/" + path, req =>
			{
				req.Headers.TryGetValue("x-api-key", out string key);
				if (string.IsNullOrEmpty(key) || key != IssuedApiKey())
					return ServerResponse.FromText(403, "{\"message\":\"Forbidden\"}");
				return ServerResponse.FromText(200, Answer(handler(JObject.Parse(req.BodyText))));
			});
		}

		private static string IssuedApiKey()
		{
			string file = Path.Combine(UnityEngine.Resources.Root, "MogasAPISetting.json");
			return File.Exists(file) ? (string)JObject.Parse(File.ReadAllText(file))["apiKey"] : null;
		}
	}
}
