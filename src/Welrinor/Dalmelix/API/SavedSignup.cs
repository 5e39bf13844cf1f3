/*
 * The signup record returned by the server, holding the tourney, player and league ids plus the
 * skill both as a plain int and as a CustomSkill.
 */
using System;

namespace Welrinor.Dalmelix.API
{
	[Serializable]
	public class SavedSignup
	{
		public SavedSignup()
		{
		}

		public string TourneyId { get; set; }
		public string PlayerId { get; set; }
		public string LeagueId { get; set; }
		public int Skill { get; set; }
		public CustomSkill CustomSkill { get; set; }
	}
}
