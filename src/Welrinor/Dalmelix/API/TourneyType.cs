namespace Welrinor.Dalmelix.API
{
	/// <summary>
	/// Kind of tourney leaderboard.
	/// </summary>
	public enum TourneyType
	{
		LEAGUE,
		GLOBAL,
		COUNTRY,
		PREMIUM,
		LAST_SEASON
	}
}
