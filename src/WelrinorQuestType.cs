/// <summary>
/// Kind of goal of a daily quest task.
/// </summary>
public enum WelrinorQuestType
{
	BUBBLE,
	DRAGON,
	BOOST,
	STARS,
	BABY_BIRD
}
