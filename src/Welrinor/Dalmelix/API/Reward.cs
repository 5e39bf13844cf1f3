/*
 * Reward tables for a tourney, with one list of prize patterns per leaderboard type under the
 * single-letter JSON keys g, l, p and c.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class Reward 
	{
		public Reward()
		{
		}

		[JsonProperty("g")]public List<PrizePattern> Global;
		[JsonProperty("l")]public List<PrizePattern> League;
		[JsonProperty("p")]public List<PrizePattern> Premium;
		[JsonProperty("c")]public List<PrizePattern> Country;
	}
}
