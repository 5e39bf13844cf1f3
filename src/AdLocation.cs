/// <summary>
/// Place in the game where an interstitial ad may show.
/// </summary>
public enum AdLocation
{
	MENU_SCREEN,
	MAP_FORCE,
	SPIN_WHEEL,
	QUEST_COMPLETE,
	LOCAL_GIFT
}
