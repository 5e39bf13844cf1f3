/// <summary>
/// Boosts. The numbers are fixed: GiftManager.GiftType uses the same values for the boosts it gives
/// (Bomb 3, Magic 4, Arrow 6, Fireball 9, Snake 10, Freeze 14 to DoubleCollectiable 18), and the
/// continue packs of AppConfig.ContinueBoosterPacks hold 6 (Arrow) and 11 (ThunderBubble, unlocked at
/// UnlockManager.CONTINUE_BOOSTER_PACK) as ids.
/// </summary>
public enum BoostType
{
	None = 0,
	Splash = 1,
	PlusBalls = 2,
	Bomb = 3,
	Magic = 4,
	DoubleScore = 5,
	Arrow = 6,
	ThreeBubbles = 7,
	PeekUp = 8,
	Fireball = 9,
	Snake = 10,
	ThunderBubble = 11,
	Freeze = 14,
	SuperBomb = 15,
	Parachute = 16,
	Sheild = 17,
	DoubleCollectiable = 18,
	Shake = 19
}
