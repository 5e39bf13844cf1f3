/// <summary>
/// The bubble id space: 0 empty, 1 to 7 plain colours (BubbleColor), 20 and up special bubbles
/// (BubbleType), 30 a caged bird, 40 to 44 boost bubbles.
/// </summary>
public static class BubbleIds
{
	public const int EMPTY = 0;
	public const int MIN_COLOR = 1;
	public const int MAX_COLOR = 7;
	public const int BIRD = 30;

	/// <summary>
	/// True for the plain colours that match in groups.
	/// </summary>
	public static bool IsColor(int id)
	{
		return id >= MIN_COLOR && id <= MAX_COLOR;
	}

	/// <summary>
	/// True for the bubbles a boost loads into the cannon.
	/// </summary>
	public static bool IsBoostBubble(int id)
	{
		return id == (int)BubbleType.THUNDERBALL || id >= (int)BubbleColor.Gold_Magic;
	}

	/// <summary>
	/// The cannon bubble of an in-game boost, or -1 when the boost loads none.
	/// </summary>
	public static int GetBoostBubbleId(BoostType boost)
	{
		switch (boost)
		{
			case BoostType.Magic:
				return (int)BubbleColor.Gold_Magic;
			case BoostType.Bomb:
				return (int)BubbleColor.Gold_Bomb;
			case BoostType.Fireball:
				return (int)BubbleColor.Gold_Fireball;
			case BoostType.Snake:
				return (int)BubbleColor.Gold_Snake;
			case BoostType.ThunderBubble:
				return (int)BubbleType.THUNDERBALL;
			case BoostType.Shake:
				return (int)BubbleType.Shake;
			default:
				return -1;
		}
	}
}
