/// <summary>
/// Wall colour of a game view; the scene data picks it.
/// </summary>
public enum WallColor
{
	Default
}
