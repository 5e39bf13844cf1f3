using System.Linq;
using Flow;
using Xunit;

namespace Slips
{
	/// <summary>Level data past the first twenty: the levels through Crown Rush's (310 on) ship and are won.</summary>
	public class DataTests : FlowTest
	{
		[Theory]
		[InlineData(21)]
		[InlineData(320)]
		public void ALevelFromTheMapStartsAndIsWonByAimingAtTheLoadedColour(int level)
		{
			StartGame(level);
			Run("click Play", "wait 3", "call LevelSelectController.ShowPlayDialog " + level, "wait 1", "click PlayGame", "wait 3");
			CloseLevelHelp();
			var game = GameplayController.Instance;
			Assert.Equal(level, GlobalData.GetCurrentLevel());
			Assert.Equal(GlobalData.LevelConfigDataMap[level].Balls, game.remainBubbleShoot);

			while (!game.gameEnded)
			{
				int id = game._loadedBubble.originalId;
				var cells = game._bubbleBoard.Grid.Occupied().Where(c => c.Id == id).OrderByDescending(c => c.Row).ToList();
				var p = cells.Count > 0 ? game._bubbleBoard.CellToWorld(cells[0].Row, cells[0].Col) : new UnityEngine.Vector3(0, 6);
				Run($"call GameplayController.ShootAt {p.x} {p.y}", "wait 1");
			}
			Run("wait 4");

			Assert.True(GameSceneController.Instance.WinMenu.activeSelf);
			Assert.True(LevelPlayerPrefs.GetScore(level) > 0);
		}
	}
}
