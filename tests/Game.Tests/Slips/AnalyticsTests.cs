using UnityEngine.Host;
using ValbeNex;
using Xunit;

namespace Slips
{
	/// <summary>Level events sent to analytics.</summary>
	public class AnalyticsTests : GameTest
	{
		[Fact]
		public void APostedScoreCarriesTheScore()
		{
			Boot();
			Engine.Run(1f);

			ValbeNexbaseAnalytics.SendLevelMonitorHit(5, 12, 3400, "SUCCESS", 2);

			Assert.Contains("post_score level=5, score=3400, value=12", Log);
		}
	}
}
