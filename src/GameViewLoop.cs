using System;

/// <summary>
/// One game view of the looping list in ViewManager: the level button colour on the map and the
/// background sprite and music of the game scene.
/// </summary>
[Serializable]
public class GameViewLoop
{
	public LevelButtonTheme levelButton;
	public string bgSprite;
	public string bgMusic;
}
