namespace Welrinor
{
	/// <summary>
	/// Difficulty tier of a level, from very easy to very hard.
	/// </summary>
	public enum DifficultyCategory
	{
		VeryEasy,
		Easy,
		Medium,
		Hard,
		VeryHard
	}
}
