using System.Collections.Generic;
using UnityEngine;
using Flow;
using Xunit;

namespace Gameplay;

/// <summary>Job 8: a level played in the game scene, and the board's rules.</summary>
public class GameplayTests : FlowTest
{
	GameplayController PlayLevel(string layout)
	{
		var game = PlayLevel();
		Assert.True(game.IsGameTouchable());
		game._bubbleBoard.Load(layout);
		return game;
	}

	/// <summary>Shoots the loaded bubble, made colour id, at the board cell (row, col) and lets it settle.</summary>
	void ShootAt(GameplayController game, int id, int row, int col)
	{
		game.ConvertToBoostBubble(id);
		var p = game._bubbleBoard.CellToWorld(row, col);
		Run($"call GameplayController.ShootAt {p.x} {p.y}", "wait 1");
	}

	[Fact]
	public void LastBallMissingOffersAContinueThenLosesWithNothingSaved()
	{
		var game = PlayLevel("1 2 0 0 0 0 0 0 0 0");
		game.remainBubbleShoot = 1;

		ShootAt(game, 1, 0, 9);
		Assert.True(game.gameEnded);
		Assert.True(GameSceneController.Instance.ContinueMenu.activeSelf);
		Assert.False(GameSceneController.Instance.LoseMenu.activeSelf);

		Run("wait " + (ContinueUI.CONTINUE_TIME + 5));
		Assert.True(GameSceneController.Instance.LoseMenu.activeSelf);
		Assert.False(GameSceneController.Instance.WinMenu.activeSelf);
		Assert.Equal(0, LevelPlayerPrefs.GetScore(1));
		Assert.Equal(1, LevelPlayerPrefs.GetMaxUnlockedLevel());
	}

	[Fact]
	public void FreeingEveryBirdWinsWithBubblesLeft()
	{
		StartGame(2);
		GlobalData.SetCurrentLevel(2);
		Run("scene 4", "wait 3");
		CloseLevelHelp();
		var game = GameplayController.Instance;
		game._bubbleBoard.Load($"{BubbleIds.BIRD} 1 1 0 0 0 0 0 0 5\n0 {BubbleIds.BIRD} 0 0 0 0 0 0 0");

		ShootAt(game, 1, 0, 3);
		Run("wait 4");

		Assert.Equal(5, Assert.Single(game._bubbleBoard.Grid.Occupied()).Id);
		Assert.True(GameSceneController.Instance.WinMenu.activeSelf);
		Assert.True(LevelPlayerPrefs.GetScore(2) > 0);
	}

	// Row 0: 1 1 2; row 1 (shifted) holds a 3 at col 0 that hangs only from the two 1s.
	static BubbleBoard Board(string layout = "1 1 2 0 0 0 0 0 0 0\n3 0 0 0 0 0 0 0 0")
	{
		var board = new GameObject("board").AddComponent<BubbleBoard>();
		board.Load(layout);
		return board;
	}

	[Fact]
	public void ThreeOfAColourPopAndWhatHungFromThemDrops()
	{
		var board = Board();
		var popped = new List<BubbleGrid.Cell>();
		var dropped = new List<Bubble>();

		board.Attach(1, board.CellToWorld(1, 1) + new Vector3(0.05f, -0.05f, 0f), popped, dropped);

		Assert.Equal(3, popped.Count);
		Assert.All(popped, c => Assert.Equal(1, c.Id));
		Assert.Equal(3, Assert.Single(dropped).originalId);
		Assert.Equal(2, board.Grid[0, 2]);
		Assert.Single(board.Grid.Occupied());
		Assert.Single(board.getBubbleList());
	}

	[Fact]
	public void TwoOfAColourStickInTheNearestFreeCellWithoutPopping()
	{
		var board = Board();
		var popped = new List<BubbleGrid.Cell>();
		var dropped = new List<Bubble>();

		var cell = board.Attach(2, board.CellToWorld(1, 1) + new Vector3(0.1f, -0.1f, 0f), popped, dropped);

		Assert.Equal((1, 1, 2), (cell.Row, cell.Col, board.Grid[1, 1]));
		Assert.Empty(popped);
		Assert.Empty(dropped);
		Assert.Equal(5, board.getBubbleList().Count);
	}

	[Fact]
	public void ShotBouncesOffTheSideWallAndStopsOnTheBoard()
	{
		var board = Board();
		var position = new Vector3(0f, -3.6f, 0f);
		var direction = new Vector3(-0.6f, 0.8f, 0f);
		float minX = 0f;
		bool stopped = false;
		for (int i = 0; i < 200 && !stopped; i++)
		{
			stopped = board.MoveShot(ref position, ref direction, 0.25f, false, null);
			minX = Mathf.Min(minX, position.x);
		}

		Assert.True(stopped);
		Assert.True(direction.x > 0f);
		Assert.InRange(minX, GameplayController.LeftWall, GameplayController.LeftWall + BubbleBoard.DIAMETER);
		var at = board.WorldToGrid(position);
		Assert.True(board.Grid.Touches(at.x, at.y));
	}
}
