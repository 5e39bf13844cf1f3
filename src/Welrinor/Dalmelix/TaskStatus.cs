namespace Welrinor.Dalmelix
{
	/// <summary>
	/// State of a referral reward task (saved and sent with the link-friend data).
	/// </summary>
	public enum TaskStatus
	{
		PENDING,
		COMPLETED
	}
}
