/*
 * One leaderboard entry, mapped from short JSON keys to league, tourney, country, integer score,
 * custom score, player data and player id; the response lists and the locally saved score use this
 * same shape.
 */
using System;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class LeaderboardTuple
	{
		public LeaderboardTuple()
		{
		}

		[JsonProperty("l")]
		public string LeagueId { get; set; }
		
		[JsonProperty("g")]
		public string TourneyId { get; set; }
		
		[JsonProperty("co")]
		public string Country { get; set; }

		// deprecated change to custom score format
		[JsonProperty("st")] 
		public int Score { get; set; }
		[JsonProperty("cs")] 
		public ScoreFormat CustomScore { get; set; }
		[JsonProperty("d")]
		public PlayerData PlayerData { get; set; }
		[JsonProperty("p")]
		public string PlayerId { get; set; }
	}
}
