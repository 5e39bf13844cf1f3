/// <summary>
/// What a rewarded video offers in the pre-roll dialog; InGame_Boost is the in-game boost case.
/// </summary>
public enum RewardedVideoGiftType
{
	Coin,
	PreLevel_Boost,
	Neverland_Boost,
	InGame_Boost
}
