// Stand-in for the AWS Lambda functions "SaveScore" and "LoadScore": per game, each player's best score per level and user data, and the social maps (social id -> player).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	public static partial class GameServer
	{
		private static JObject SaveScore(JObject r)
		{
			string game = (string)r["GameId"], user = (string)r["UserId"];
			if (string.IsNullOrEmpty(game) || string.IsNullOrEmpty(user))
				throw new ArgumentException("GameId and UserId are required");

			var res = new JObject();
			if (r["Scores"] is JArray scores)
			{
				string key = game + "|" + user;
				if (!Store.Scores.TryGetValue(key, out var best))
					Store.Scores[key] = best = new Dictionary<long, long>();
				foreach (var s in scores)
				{
					long level = (long)s["LevelId"];
					best[level] = Math.Max(best.TryGetValue(level, out long old) ? old : 0, (long)s["ScoreValue"]);
				}
				res["Scores"] = ScoreList(game, user);
			}
			if (r["SocialMaps"] is JArray maps)
			{
				foreach (JObject map in maps)
				{
					map["UserId"] = user;
					map["DateUpdated"] = DateTime.UtcNow;
					Store.SocialMaps[(string)map["SocialId"]] = (JObject)map.DeepClone();
				}
				res["SocialMaps"] = maps;
			}
			if (r["MyData"] is JObject data)
			{
				data["DateUpdated"] = DateTime.UtcNow;
				Store.UserData[game + "|" + user] = data;
				res["MyDataSaved"] = true;
			}
			return res;
		}

		private static JObject LoadScore(JObject r)
		{
			string game = (string)r["GameId"], user = (string)r["UserId"];
			var res = new JObject();
			var users = new List<string>();
			if (!string.IsNullOrEmpty(user))
			{
				users.Add(user);
				if (Store.UserData.TryGetValue(game + "|" + user, out JObject mine))
					res["MyUserData"] = mine;
			}
			if (r["SocialIds"] is JArray socialIds)
			{
				var maps = socialIds.Select(id => Store.SocialMaps.TryGetValue((string)id, out JObject m) ? m : null).Where(m => m != null).ToList();
				res["SocialMaps"] = new JArray(maps);
				users.AddRange(maps.Select(m => (string)m["UserId"]));
			}
			if (r["FriendUserIds"] is JArray friends)
				users.AddRange(friends.Values<string>());
			if (r["CrossPromoIds"] is JArray crossIds)
				res["CrossUserData"] = new JArray(crossIds.Select(k => Store.SocialMaps.TryGetValue((string)k["SocialId"], out JObject m)
					&& Store.UserData.TryGetValue(k["GameId"] + "|" + m["UserId"], out JObject d) ? d : null).Where(d => d != null));
			if (users.Count > 0)
				res["Scores"] = new JArray(users.Distinct().SelectMany(u => ScoreList(game, u)));
			return res;
		}

		private static JArray ScoreList(string game, string user)
		{
			if (!Store.Scores.TryGetValue(game + "|" + user, out var best))
				return new JArray();
			return new JArray(best.Select(s => new JObject { ["LevelId"] = s.Key, ["UserId"] = user, ["ScoreValue"] = s.Value }));
		}
	}
}
