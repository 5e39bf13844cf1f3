using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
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
		// The level's colours come from Random: each test plays the same bubbles.
		UnityEngine.Random.InitState(1);
		GlobalData.SetCurrentLevel(1);
		LevelSelectController.LastVisit = LevelSelectController.NewUnlockedLevel = -1;
		LevelSelectController.QueuedLevel = 0;
		LevelSelectController.NeedShowPlayDialog = LevelSelectController.NeedUpdateMoveSquirrelIcon = LevelSelectController.FinishedSetup = LevelSelectController.UsingLevelUp = false;
		LevelSelectController.FinishedMoveSquirrelIcon = LevelSelectController.NewLevelRewardRecieved = LevelSelectController.HasAnyExtraWorldToLoad = true;
		// Firebase starts uninitialised and no sale is on (the game keeps both in statics).
		ValbeNex.ValbeNex.isInitialized = false;
		typeof(Welrinor.DailySale).GetField("sales", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new System.Collections.Generic.List<Welrinor.DailySale.SaleInfo>());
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

	/// <summary>The app goes to the background (singletons save), is killed (whileKilled runs) and started again.</summary>
	protected void Restart(Action whileKilled = null)
	{
		Engine.Pause(true);
		Engine.Reset();
		whileKilled?.Invoke();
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

	/// <summary>Every ball at the right wall, low: they bounce and stick without clearing the board, and the continue offer opens.</summary>
	protected void LoseAllBalls(GameplayController game)
	{
		for (int shot = 0; shot < 40 && !game.gameEnded; shot++)
		{
			Tap(new Vector3(2.7f, -2.5f, 0f));
			Run("wait 1");
		}
		Assert.True(GameSceneController.Instance.ContinueMenu.activeSelf);
	}

	/// <summary>A level's help (a tutorial or a new-bubble card) pauses play until the player closes it by its button
	/// (a tutorial's button takes 2.5 s to come alive).</summary>
	protected void CloseLevelHelp()
	{
		var help = Object.FindObjectOfType<NewBallHelper>();
		if (help != null) Run("wait 2", help.content.gameObject.activeSelf ? "click Close" : "click button", "wait 1");
	}

	/// <summary>A finger down and up at a world point, in screen pixels.</summary>
	protected void Tap(Vector3 world)
	{
		var s = Camera.main.WorldToScreenPoint(world);
		Run(FormattableString.Invariant($"touch {s.x} {s.y}"), FormattableString.Invariant($"release {s.x} {s.y}"));
	}

	/// <summary>In the game scene: plays the level's own board by touch until the win menu opens. As a player, it aims
	/// at a bubble of a cannon colour that the shot can reach, nearest a bird (else lowest) and best beside its colour,
	/// and first taps the next bubble to swap it in when that is its colour.</summary>
	protected void WinWithOneShot()
	{
		var game = GameplayController.Instance;
		for (int shot = 0; shot < 60 && !game.gameEnded; shot++)
		{
			Shoot(game);
			// Out of balls, the player takes the continue offer's balls for a video.
			if (game.gameEnded && game.remainBubbleShoot == 0) Run("wait 3", "click RewardedVideoPressed", "wait 2");
		}
		Run("wait 5");
		Assert.True(GameSceneController.Instance.WinMenu.activeSelf, "the level was not won");
	}

	/// <summary>One shot aimed as WinWithOneShot aims, then a wait of that many seconds.</summary>
	protected void Shoot(GameplayController game, float wait = 1)
	{
		var cannon = game.GetLoadedBubblePos();
		var next = cannon + new Vector3(-0.9f, -0.3f, 0f);
		if (game._loadedBubble == null) Run("wait 1", "call ContinueUI.RewardedVideoPressed", "wait 1");
		var all = game._bubbleBoard.getBubbleList().Where(b => b != null).ToList();
		var birds = all.Where(b => b.originalId == BubbleIds.BIRD).Select(b => b.transform.position).ToList();
		int nextId = Object.FindObjectsOfType<Bubble>().Where(b => (b.transform.position - next).magnitude < 0.1f).Select(b => b.originalId).FirstOrDefault();
		// A tap must be above the cannon to aim (a chain of bubbles may hang down beside it).
		var aimable = all.Where(b => b.transform.position.y > cannon.y + 0.5f).ToList();
		var target = aimable.Where(b => (b.originalId == game._loadedBubble.originalId || b.originalId == nextId) && Reachable(all, cannon, b))
			.OrderBy(b => (birds.Count > 0 ? birds.Min(p => (p - b.transform.position).magnitude) : b.transform.position.y)
				- (all.Count(o => o != b && o.originalId == b.originalId && (o.transform.position - b.transform.position).magnitude < 0.6f) > 0 ? 2 : 0))
			.FirstOrDefault() ?? aimable.OrderBy(b => b.transform.position.y).First();
		if (target.originalId != game._loadedBubble.originalId && target.originalId == nextId) Tap(next);
		Tap(target.transform.position);
		Run(FormattableString.Invariant($"wait {wait}"));
	}

	// No other bubble stops a shot from the cannon before it touches b.
	static bool Reachable(System.Collections.Generic.List<Bubble> all, Vector3 cannon, Bubble b)
	{
		var to = b.transform.position - cannon;
		return all.All(o => o == b || Vector3.Cross(to.normalized, o.transform.position - cannon).magnitude > 0.85f * BubbleBoard.DIAMETER
			|| Vector3.Dot(o.transform.position - cannon, to) > to.sqrMagnitude - 0.3f);
	}
}
