/// <summary>
/// Bubble ids of the plain colours (1 to 7, the index + 1 of BubbleHolder.BubbleSprites; 0 is an empty
/// cell) and of the gold boost bubbles the in-game boosts load into the cannon.
/// </summary>
public enum BubbleColor
{
	None = 0,
	Yellow = 1,
	Pink = 2,
	Green = 3,
	Blue = 4,
	Red = 5,
	Purple = 6,
	Orange = 7,
	Gold_Magic = 40,
	Gold_Bomb = 41,
	Gold_Fireball = 42,
	Gold_Snake = 43
}
