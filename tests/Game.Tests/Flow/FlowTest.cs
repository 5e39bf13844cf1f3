using UnityEngine.Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Flow;

/// <summary>
/// Flow and gameplay tests start the game as the start does and walk it by the start's commands.
/// The map and the current level keep their state in statics, which a new process
/// starts afresh; a test in this process may have set them, so they are set back before and after each.
/// </summary>
public abstract class FlowTest : GameTest
{
	protected FlowTest() => FreshStatics();

	public override void Dispose()
	{
		base.Dispose();
		FreshStatics();
	}

	static void FreshStatics()
	{
		GlobalData.SetCurrentLevel(1);
		LevelSelectController.LastVisit = LevelSelectController.NewUnlockedLevel = -1;
		LevelSelectController.QueuedLevel = 0;
		LevelSelectController.NeedShowPlayDialog = LevelSelectController.NeedUpdateMoveSquirrelIcon = LevelSelectController.FinishedSetup = LevelSelectController.UsingLevelUp = false;
		LevelSelectController.FinishedMoveSquirrelIcon = LevelSelectController.NewLevelRewardRecieved = LevelSelectController.HasAnyExtraWorldToLoad = true;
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
		CloseLevelHelp();
		return GameplayController.Instance;
	}

	/// <summary>A level's help (a tutorial or a new-bubble card) pauses play until the player closes it.</summary>
	protected void CloseLevelHelp()
	{
		var help = UnityEngine.Object.FindObjectOfType<NewBallHelper>();
		if (help != null) Run(help.content.gameObject.activeSelf ? "call NewBallHelper.Close" : "call NewBallHelper.CloseTutorial", "wait 1");
	}

	/// <summary>In the game scene: one shot clears a two-bubble board, and the win menu opens.</summary>
	protected void WinWithOneShot()
	{
		var game = GameplayController.Instance;
		game._bubbleBoard.Load("1 1 0 0 0 0 0 0 0 0");
		game.ConvertToBoostBubble(1);
		var p = game._bubbleBoard.CellToWorld(0, 2);
		Run($"call GameplayController.ShootAt {p.x} {p.y}", "wait 5");
	}
}
