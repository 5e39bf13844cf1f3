namespace Welrinor.Dalmelix
{
	/// <summary>
	/// What a linked friend has to reach for a referral reward.
	/// </summary>
	public enum LinkRewardType
	{
		LEVEL
	}
}
