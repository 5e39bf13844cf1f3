/// <summary>
/// Background creatures of the map. They count from 1 (SpineLoader indexes its arrays with value - 1).
/// </summary>
public enum Animals
{
	None = 0,
	AniObsolete1 = 1,
	AniObsolete2,
	AniObsolete3,
	AniObsolete4,
	Bg_Creature_1,
	Bg_Creature_2,
	Bg_Creature_3,
	Bg_Creature_4
}
