/*
 * The star count earned in a tourney, with its timestamp and a flag for whether posting it to the
 * server succeeded.
 */
using System;
using Newtonsoft.Json;


namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class LocalScore
	{
		public LocalScore(int star, string tourneyId, bool isPosted, DateTime timeStamp)
		{
			Star = star;
			TourneyId = tourneyId;
			IsPostSuccess = isPosted;
			TimeStamp = timeStamp;
		}

		[JsonProperty("ss")]
		public int Star { get; set; }

		[JsonProperty("t")]
		public string TourneyId { get; set; }

		/// <summary>
		/// Without a JsonProperty attribute, this is serialized under its own name, IsPostSuccess.
		/// </summary>
		public bool IsPostSuccess { get; set; }
		[JsonProperty("ts")]
		public DateTime TimeStamp { get; set; }
	}
}
