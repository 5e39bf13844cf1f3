/// <summary>
/// Kind of game the game scene plays: a classic level, the endless Neverland mode (sic "Infinte") or
/// a Crown Rush streak level.
/// </summary>
public enum GameType
{
	Classic,
	Infinte,
	Crown
}
