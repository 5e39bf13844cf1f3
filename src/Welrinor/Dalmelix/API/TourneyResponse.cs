/*
 * The deserialization target for a tournament response, with a status, an error message and one
 * field per operation result. Every list starts out empty and the error message starts as an empty
 * string, so these stay non-null unless filled. The saved score and signup fields start as null.
 */
using System;
using System.Collections.Generic;

namespace Welrinor.Dalmelix.API
{
	
	[Serializable]
	public class TourneyResponse : RequestResponseObject
	{
		public TourneyResponse()
		{
			
		}
		
		public int Status { get; set; }
		public string ErrorMessage { get; set; }=string.Empty;
		public List<TourneyServerObject> activeTourneyInfo { get; set; } = new List<TourneyServerObject>();
		
		public List<LeaderboardTuple> lbTourney { get; set; } =new List<LeaderboardTuple> ();	
		public List<LeaderboardTuple> lbLeague { get; set; } =new List<LeaderboardTuple> ();	
		public List<LeaderboardTuple> lbCountry { get; set; } =new List<LeaderboardTuple> ();	
		public List<LeaderboardTuple> lbPremium { get; set; } =new List<LeaderboardTuple> ();	
		public LeaderboardTuple savedScore { get; set; }
		public SavedSignup savedSignup { get; set; }
		public SavedSignup mySignup { get; set; }
	}
}
