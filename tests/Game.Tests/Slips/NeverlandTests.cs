using UnityEngine.Host;
using Xunit;

namespace Slips
{
	/// <summary>Neverland high scores kept in game services.</summary>
	public class NeverlandTests : GameTest
	{
		[Fact]
		public void CloudHighScoreIsPulledOnTheFirstConnect()
		{
			UM_GameServiceManager.Instance.Connect();
			UM_GameServiceManager.Instance.SubmitScore("NeverlandScore", 500);
			var scores = NScoreManager.Instance;
			Engine.Step();

			UM_GameServiceManager.Instance.Connect();

			Assert.Equal(500, scores.highScore);
		}
	}
}
