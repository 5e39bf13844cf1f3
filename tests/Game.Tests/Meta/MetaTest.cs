using UnityEngine.Host;

namespace Meta;

/// <summary>Meta-feature tests start the game as the start does, at a given highest unlocked level.</summary>
public abstract class MetaTest : GameTest
{
	protected void StartGame(int level = 1)
	{
		if (level > 1) LevelPlayerPrefs.SetMaxUnlockedLevel(level);
		Boot();
	}

	/// <summary>The app goes to the background (singletons save), is killed (whileKilled runs) and started again.</summary>
	protected void Restart(System.Action whileKilled = null)
	{
		Engine.Pause(true);
		whileKilled?.Invoke();
		Engine.Reset();
		Boot();
	}
}
