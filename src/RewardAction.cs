/// <summary>
/// Social action that earns a reward.
/// </summary>
public enum RewardAction
{
	WATCH_VIDEO,
	FB_LOGIN,
	FB_INVITE,
	FB_POST,
	TWITTER_POST
}
