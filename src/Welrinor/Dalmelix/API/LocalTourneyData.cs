/*
 * A per-device store of tournament progress: all known tourneys keyed by id, the ongoing and
 * previous tourney ids, player identity, best and cached ranks, notification ids, local scores,
 * and the last saved score and signup. The lookup methods return null instead of throwing when an
 * id is unknown. The Update methods return the same object so calls can be chained.
 */
using System;
using System.Collections.Generic;

namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class LocalTourneyData
	{
		public LocalTourneyData()
		{
			Tournies = new Dictionary<string, Tourney>();
		}

		public Dictionary<string, Tourney> Tournies { get; set; }
		public string PreviousTourneyId { get; set; }
		public string OnGoingTourneyId { get; set; }

		public string PlayerId { get; set; }
		public string PlayerName { get; set; }=String.Empty;
		public int PlayerProfileId { get; set; } = 0;
		public bool IsProfileIdUpdated { get; set; } = false;
		
		public string PlayerCountry { get; set; } =string.Empty;

		public int BestLeagueRank { get; set; } = 0;
		public int BestGlobalRank { get; set; } = 0;
		public int BestPremiumRank { get; set; } = 0;

		public int BestCountryRank { get; set; } = 0;

		public int CachedLeagueRank { get; set; } = 0;
		public int CachedGlobalRank { get; set; } = 0;
		public int CachedPremiumRank { get; set; } = 0;

		public int CachedCountryRank { get; set; } = 0;

		/// <summary>
		/// A value of -1 marks that no notification id has been stored.
		/// </summary>
		public int TourneyEndWarningNotificationId { get; set; } = -1;
		public int TourneyStartNotificationId { get; set; } = -1;
		public int TourneyEndNotificationId { get; set; } = -1;
		

		/// <summary>
		/// Unlike Tournies, this dictionary is not created by the constructor, so it starts as
		/// null.
		/// </summary>
		public Dictionary<string, LocalScore> LocalScoreData { get; set; }
		public LeaderboardTuple SavedScore { get; set; }
		public SavedSignup SavedSignUp { get; set; }

		public int LastSignupRequestLevel { get; set; }
		public DateTime LastActiveTourneyRequestTime { get; set; }

		public LocalTourneyData UpdateSavedScore(LeaderboardTuple savedScore)
		{
			SavedScore = savedScore;
			return this;
		}
		public LocalTourneyData UpdateSavedSignUp(SavedSignup savedSignUp)
		{
			SavedSignUp = savedSignUp;
			return this;
		}


		public Tourney GetTourneyFromId(string id)
		{
			// A null id makes ContainsKey throw ArgumentNullException; the ongoing and previous
			// lookups below check for null first.
			if (Tournies.ContainsKey(id))
				return Tournies[id];
			return null;
		}

		public Tourney GetOnGoingTourney()
		{
			if (OnGoingTourneyId != null && Tournies.ContainsKey(OnGoingTourneyId))
				return Tournies[OnGoingTourneyId];
			return null;
		}
		public Tourney GetPreviousTourney()
		{
			if (PreviousTourneyId != null && Tournies.ContainsKey(PreviousTourneyId))
				return Tournies[PreviousTourneyId];
			return null;
		}
	}
}
