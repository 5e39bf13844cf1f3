// Stand-in for the backend's "linkfriends" calls: links two players of a game; a referral (with its reward) is kept once per referee, so the reward is granted once.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
	public static partial class GameServer
	{
		private static JObject SaveLinkFriend(JObject f)
		{
			string game = (string)f["GameId"], user = (string)f["UserId"], friend = (string)f["FriendId"];
			if (string.IsNullOrEmpty(game) || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(friend) || user == friend)
				return Refused(1, "GameId, UserId and another FriendId are required");

			var links = Store.LinkFriends.Where(l => (string)l["GameId"] == game).ToList();
			var same = links.Find(l => ((string)l["UserId"] == user && (string)l["FriendId"] == friend) || ((string)l["UserId"] == friend && (string)l["FriendId"] == user));
			if ((bool?)f["IsReferral"] == true)
			{
				if (links.Any(l => (bool?)l["IsReferral"] == true && (string)l["UserId"] == user))
					return Refused(2, "Already referred: " + user);
				Store.LinkFriends.Remove(same);
			}
			else
			{
				f.Remove("FriendRewards");
				if (same != null)
					return new JObject { ["Status"] = 0, ["linkFriend"] = same };
			}
			Store.LinkFriends.Add(f);
			return new JObject { ["Status"] = 0, ["linkFriend"] = f };
		}

		private static JObject GetLinkFriends(JObject r)
		{
			string game = (string)r["GameId"], user = (string)r["UserId"];
			var mine = Store.LinkFriends.Where(l => (string)l["GameId"] == game && ((string)l["UserId"] == user || (string)l["FriendId"] == user));
			return new JObject { ["Status"] = 0, ["linkFriends"] = new JArray(mine) };
		}
	}
}
