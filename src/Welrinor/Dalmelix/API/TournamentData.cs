/*
 * A wrapper that maps the server's "reward" JSON key to a Reward.
 */
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
	public class TournamentData
	{
		public TournamentData()
		{
		}

		[JsonProperty("reward")]
		public Reward Reward { get; set; }
	}
}
