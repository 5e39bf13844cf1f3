using System.Collections.Generic;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Slips
{
	/// <summary>Device registration, link friends and tourney ranks from the first start.</summary>
	public class BackendTests : GameTest
	{

		[Fact]
		public void LinkFriendsAreFetchedOnTheFirstStart()
		{
			Boot();
			DalmelixLogin.Instance.LoginAnonymous();
			Engine.Run(5f);
			DalmelixLinkFriendsManager.Instance.Initialize();
			Engine.Run(3f);

			Assert.Contains("linkfriends/getfriends", Log);
		}

		[Fact]
		public void ThePlayerWhoClimbsToTheTopIsShownGoingUp()
		{
			var tourney = new Tourney(null)
			{
				LeagueLeaderboard = Board("me", "a", "b"),
				CachedLeagueLeaderboard = Board("a", "me", "b")
			};
			var manager = DalmelixTourneyManager.Instance;
			manager.LocalTourneyData = new LocalTourneyData { OnGoingTourneyId = "t1" };
			manager.LocalTourneyData.Tournies["t1"] = tourney;

			Assert.Equal(RankStatus.UP, manager.GetPlayerRankStatus("me", TourneyType.LEAGUE));
			Assert.Equal(RankStatus.DOWN, manager.GetPlayerRankStatus("a", TourneyType.LEAGUE));
		}

		static List<LeaderboardTuple> Board(params string[] ids)
		{
			var list = new List<LeaderboardTuple>();
			foreach (var id in ids) list.Add(new LeaderboardTuple { PlayerId = id });
			return list;
		}
	}
}
