using Xunit;

namespace Slips
{
	/// <summary>The app-version check behind the update prompt.</summary>
	public class UpdatePromptTests : GameTest
	{
		[Fact]
		public void AFreshInstallChecksForANewVersion()
		{
			Boot();

			Assert.Contains("appversion.csv", Log);
		}
	}
}
