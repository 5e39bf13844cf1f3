/// <summary>
/// One-off reactions the characters play during a level.
/// </summary>
public enum SpecialState
{
	BirdRescued,
	EnemyHit,
	Combo,
	BubbleHit,
	BubbleMiss
}
