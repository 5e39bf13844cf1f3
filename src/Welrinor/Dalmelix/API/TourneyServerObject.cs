/*
 * The tourney description sent by the server, mapped from camel-case JSON keys: id, signup window,
 * play window, and tournament data that holds the rewards.
 */
using System;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
	public class TourneyServerObject
	{
		public TourneyServerObject()
		{
		}

		[JsonProperty("tourneyId")]
		public string TourneyId { get; set; }
		
		[JsonProperty("endDate")]
		public DateTime EndDate  { get; set; }
		
		/// <summary>
		/// The JSON key signUpStartDate maps to SingupStartDate; Tourney.IsLive uses only StartDate
		/// and EndDate.
		/// </summary>
		[JsonProperty("signUpStartDate")]
		public DateTime SingupStartDate { get; set; }
		[JsonProperty("startDate")]
		public DateTime StartDate { get; set; }

		[JsonProperty("signUpEndDate")]
		public DateTime SignupEndDate { get; set; }
		
		[JsonProperty("tournamentData")]
		public TournamentData TournamentData { get; set; }
	}
}
