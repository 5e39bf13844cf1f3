using System.Linq;
using Flow;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace Slips
{
	/// <summary>The game's data: texts and names, and level data past the first twenty (Crown Rush's 310 on ship and are won).</summary>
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

		[Fact]
		public void NoTextShowsItsLanguageCodeInTheMenuALevelOrTheMap()
		{
			PlayLevel();
			string shown = Run("show", "scene 3", "wait 8", "show");

			Assert.DoesNotContain("TextString Id is invalid", Log);
			Assert.DoesNotContain(": EN |", shown);
			Assert.Contains("howToPlay: " + TextStrings.Get(rowIds.ID_HOW_TO_PLAY) + " |", shown);
			Assert.Contains("titleText: " + TextStrings.Get(rowIds.ID_UNLOCKED) + " |", shown);
		}

		[Fact]
		public void SuggestedNamesFitTheNameCheck()
		{
			for (int i = 0; i < 100; i++) Assert.InRange(RandomNameUtil.GetRandomName().Length, 3, 8);
		}
	}
}
