/// <summary>
/// Why gold, lives or boosts were given or spent; its name goes to analytics.
/// </summary>
public enum ReasonLabel
{
	Unknown = 0,
	AdminGift,
	BoostBuy,
	ContinueBuy,
	FirebaseChurnGift,
	FriendReferal_Accept,
	FriendReferal_Invite,
	IceRush,
	LevelRushGift,
	LifeBuy,
	LocalGift,
	NeverlandChestGold,
	NeverlandChestSilver,
	NeverlandTicket,
	Purchased,
	QuestGift,
	RateGift,
	RewardedVideo,
	SocialRewarTwitterShare,
	SocialRewardDefault,
	SocialRewardFbInvite,
	SocialRewardFbLogin,
	SocialRewardFbShare,
	SpinWheelBuy,
	SpinWheelGift,
	StarterPackBuy,
	Testing,
	TourneyGlobal,
	TourneyLeague
}
