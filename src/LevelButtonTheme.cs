/// <summary>
/// Colour set of a map level button; the scene data picks it per game view and per button set.
/// </summary>
public enum LevelButtonTheme
{
	Default
}
