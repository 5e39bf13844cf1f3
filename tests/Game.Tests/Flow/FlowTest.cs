using System;
using System.Linq;
using System.Reflection;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Flow;

/// <summary>
/// Flow and gameplay tests start the game as the start does and walk it by the start's commands.
/// The classes below keep the map's, the level's and the coin wallet's state in statics, which a new
/// process starts afresh; an earlier test in this process left them set, so they are made fresh here.
/// </summary>
public abstract class FlowTest : GameTest
{
	protected FlowTest() => FreshStatics();

	static void FreshStatics()
	{
		foreach (var t in new[] { typeof(CoinManager), typeof(LevelSelectController), typeof(GlobalData) })
		{
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			t.TypeInitializer?.Invoke(null, null);
		}
	}

	protected static int Scene => SceneManager.GetActiveScene().buildIndex;

	/// <summary>Boots (at highest unlocked level maxLevel) and waits for the menu.</summary>
	protected void StartGame(int maxLevel = 1)
	{
		if (maxLevel > 1) LevelPlayerPrefs.SetMaxUnlockedLevel(maxLevel);
		Boot();
		Run("wait 3");
		Assert.Equal(2, Scene);
	}

	/// <summary>The app goes to the background (singletons save), is killed and started again.</summary>
	protected void Restart()
	{
		Engine.Pause(true);
		Engine.Reset();
		FreshStatics();
		StartGame();
	}

	/// <summary>A new player presses Play on the menu and lands in level 1 (scene 4).</summary>
	protected GameplayController PlayLevel()
	{
		StartGame();
		Run("click Play", "wait 3");
		Assert.Equal(4, Scene);
		return GameplayController.Instance;
	}
}
