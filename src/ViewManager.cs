/*
 * Singleton holding the Inspector-assigned map button theme sets and looping game views.
 */
using UnityEngine;
using static SpriteLoader;

public class ViewManager : Welrinor.WelrinorSingletonSafe<ViewManager> {
	public LevelButtonThemeSet[] mapButtonThemeSet;

	[Header("Looping Views")]
	public GameViewLoop[] gameViewsLoop;
}
