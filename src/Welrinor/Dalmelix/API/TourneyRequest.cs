/*
 * A builder for one batched tournament request. Each server operation has its own property, and
 * each Add method sets one property and returns the same object so calls can be chained. A request
 * may carry any mix of operations, and the ones never added stay null. The caller passes the
 * finished object to the tourney manager's SendRequest.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Welrinor.Dalmelix.API
{
	public class TourneyRequest : RequestResponseObject
	{
		public TourneyRequest(string gameId)
		{
			GameId = gameId;
		}
		/// <summary>
		/// Sets seven operations at once; the signup lookup and the score lookup can only be added
		/// afterwards, through AddGetLeague and AddGetTourneyScore.
		/// </summary>
		public TourneyRequest(string gameId, LeagueLeaderboard opGetLeagueLeaderboard,
			CountryLeaderboard opGetCountryLeaderboard,
			Leaderboard opGetTourneyLeaderboard,
			Leaderboard opGetPremiumLeaderboard,
			TourneyInfo opGetTourneyInfo,
			TourneyInstanceForScore opSaveTourneyScore,
			TourneySignUpDetials opSaveTourneySignup
		)
		{
			GameId = gameId;
			this.OpGetLeagueLb = opGetLeagueLeaderboard;
			this.OpGetCountryLb = opGetCountryLeaderboard;
			this.OpGetTourneyLb = opGetTourneyLeaderboard;
			this.OpGetPremiumLb = opGetPremiumLeaderboard;
			this.OpGetTourneyInfo = opGetTourneyInfo;
			this.OpSaveTourneyScore = opSaveTourneyScore;
			this.OpSaveTourneySignup = opSaveTourneySignup;

		}

		public string GameId { get; set; }

		public LeagueLeaderboard OpGetLeagueLb { get; set; }
		public CountryLeaderboard OpGetCountryLb { get; set; }
		public Leaderboard OpGetTourneyLb { get; set; }
		public Leaderboard OpGetPremiumLb { get; set; }
		public TourneyInfo OpGetTourneyInfo { get; set; }
		public TourneyInstanceForScore OpSaveTourneyScore { get; set; }
		public TourneySignUpDetials OpSaveTourneySignup { get; set; }
		public TourneyAndPlayer OpGetTourneySignup { get; set; }
        
		public TourneyAndPlayer OpGetTourneyScore { get; set; }

		/// <summary>
		/// Calling the same Add method twice keeps only the last argument, because each property
		/// holds a single operation.
		/// </summary>
		public TourneyRequest AddGetLeagueLeaderboard(LeagueLeaderboard leagueLeaderboard)
		{
			OpGetLeagueLb = leagueLeaderboard;
			return this;
		}
		public TourneyRequest AddCountryLeaderboard(CountryLeaderboard countryLeaderboard)
		{
			OpGetCountryLb = countryLeaderboard;
			return this;
		}
		public TourneyRequest AddToruneyLeaderboard(Leaderboard tourneyLeaderboard)
		{
			OpGetTourneyLb = tourneyLeaderboard;
			return this;
		}
		public TourneyRequest AddPremiumLeaderboard(Leaderboard premiumLeaderboard)
		{
			OpGetPremiumLb = premiumLeaderboard;
			return this;
		}

		public TourneyRequest AddTourneyInfo(TourneyInfo tourneyInfo)
		{
			OpGetTourneyInfo = tourneyInfo;
			return this;
		}
		public TourneyRequest AddTourneyScore(TourneyInstanceForScore tourneyScore)
		{
			OpSaveTourneyScore = tourneyScore;
			return this;
		}

		public TourneyRequest AddGetTourneyScore(TourneyAndPlayer tourneyAndPlayer)
		{
			OpGetTourneyScore = tourneyAndPlayer;
			return this;
		}
		
		public TourneyRequest AddTourneySignupDetails(TourneySignUpDetials tourneySignup)
		{
			OpSaveTourneySignup = tourneySignup;
			return this;
		}


		/// <summary>
		/// Despite its name, this fills OpGetTourneySignup, the signup lookup for one tourney and
		/// player, which the test harness uses to get the player's league.
		/// </summary>
		public TourneyRequest AddGetLeague(TourneyAndPlayer tp)
		{
			OpGetTourneySignup = tp;
			return this;
		}
	}
}
