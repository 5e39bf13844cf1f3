using Xunit;

namespace Slips
{
	/// <summary>Level data read from the level sheet.</summary>
	public class LevelDataTests : GameTest
	{
		[Fact]
		public void EachLevelKnowsItsAverageWinningBalls()
		{
			LevelsConfigDownloader.Instance.Initialize();
			GlobalData.LoadLevelData(true);

			Assert.Equal(14, GlobalData.LevelConfigDataMap[1].AverageBalls);
			Assert.Equal(16, GlobalData.LevelConfigDataMap[2].AverageBalls);
		}
	}
}
