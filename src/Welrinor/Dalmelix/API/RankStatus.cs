namespace Welrinor.Dalmelix.API
{
	/// <summary>
	/// How a player's rank moved since the last leaderboard.
	/// </summary>
	public enum RankStatus
	{
		UP,
		DOWN,
		NO_CHANGE,
		UNKNOWN
	}
}
