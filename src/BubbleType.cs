/// <summary>
/// Bubble ids of the special bubbles. Bomb, Fireball and Snake are the gold boost bubbles (same ids as
/// BubbleColor.Gold_*); Shake is the level-up shake bubble.
/// </summary>
public enum BubbleType
{
	THUNDERBALL = 20,
	BLACK_STONE = 21,
	FROST_BUBBLE = 22,
	STAR_BUBBLE = 23,
	SKELETON_BUBBLE = 24,
	STONE_BUBBLE = 25,
	MUSHROOM = 26,
	SMILEY_BUBBLE = 27,
	Bomb = 41,
	Fireball = 42,
	Snake = 43,
	Shake = 44
}
