/*
 * Client-side state for one tournament: the server description, four leaderboards and their cached
 * copies, the player's league, stars and rank, update times, reward flags and rewards. IsLive
 * checks the server's play window against UnbiasedTime's UTC clock, and CacheLeaderboards
 * snapshots the current leaderboard references.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Welrinor.Dalmelix.API
{
	public class Tourney
	{
		public Tourney(TourneyServerObject tourneyInfo)
		{
			this.TourneyInfo = tourneyInfo;
		}
		public List<LeaderboardTuple> LeagueLeaderboard { get; set; }
		public List<LeaderboardTuple> CountryLeaderboard { get; set; }
		public List<LeaderboardTuple> PremiumLeaderboard { get; set; }	
		public List<LeaderboardTuple> GlobalLeaderboard { get; set; }	
		
		public List<LeaderboardTuple> CachedLeagueLeaderboard { get; set; }
		public List<LeaderboardTuple> CachedCountryLeaderboard { get; set; }
		public List<LeaderboardTuple> CachedPremiumLeaderboard{ get; set; }	
		public List<LeaderboardTuple> CachedGlobalLeaderboard { get; set; }	
		
		public string LeagueId { get; set; } =string.Empty;
		public int TotalStar { get; set; } =0;
		public int CurrentLeagueRank { get; set; } =0;
		public TourneyServerObject TourneyInfo { get; set; }
		public DateTime LastLeagueUpdateTime { get; set; } 
		public DateTime LastGlobalLBUpdateTime { get; set; } 
		public DateTime LastPremiumLBUpdateTime { get; set; } 
		public DateTime LastCountryLBUpdateTime { get; set; } 
		public bool IsRewardCollected { get; set; } = false;
		public bool IsRewardChecked { get; set; } = false;

		public PrizePattern LeagueReward { get; set; }
		public PrizePattern GlobalReward { get; set; }
		public PrizePattern PremiumReward { get; set; }
		public PrizePattern CountryReward { get; set; }


		public bool IsLive()
		{
			// Both bounds are strict, so the tourney is not live at exactly the start or end
			// instant. UtcNow is read once per comparison, and a null TourneyInfo throws.
			if (TourneyInfo.StartDate < UnbiasedTime.Instance.UtcNow() &&
				TourneyInfo.EndDate > UnbiasedTime.Instance.UtcNow())
			{
				return true;
			}

			return false;
		}
		public void CacheLeaderboards() 
		{
			// Only list references are copied, not their contents, so changes made to a current
			// list also show in the cache until the current property is given a new list.
			CachedCountryLeaderboard = CountryLeaderboard;
			CachedGlobalLeaderboard = GlobalLeaderboard;
			CachedLeagueLeaderboard = LeagueLeaderboard;
			CachedPremiumLeaderboard = PremiumLeaderboard;
		}

	}
}
