/// <summary>
/// Rules for the bubble ids of a level map.
/// </summary>
public static class MapData
{
	/// <summary>
	/// The id a bubble gets when it is painted with colorId: plain colours take the paint, special
	/// bubbles, birds and boost bubbles keep their id.
	/// </summary>
	public static int GetReplacedBubbleId(int id, int colorId)
	{
		return BubbleIds.IsColor(id) && BubbleIds.IsColor(colorId) ? colorId : id;
	}
}
