/*
 * Build indices of the scenes the game moves between, as plain ints for LoadSceneAsync and
 * ShowLevelLoadingEffect. HOME is the level map (3), where a finished level returns to.
 */
/// <summary>
/// Scene build indices.
/// </summary>
public static class SceneType
{
	public const int HOME = 3;
	public const int GAME = 4;
}
