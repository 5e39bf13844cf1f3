using System.Text.RegularExpressions;
using Xunit;

namespace Slips
{
	/// <summary>The downloaded-image cache: an image downloaded once is read from the cache for 120 hours.</summary>
	public class ImageCacheTests : Social.SocialTest
	{
		[Fact]
		public void ThePromoIconIsDownloadedOnceAndThenReadFromTheCache()
		{
			LevelPlayerPrefs.SetMaxUnlockedLevel(16);
			for (int start = 0; start < 2; start++)
			{
				if (start > 0) Restart(); else Boot();
				Assert.True(Until(() => AppInstallChecker.Instance.AllChecked && AppInstallChecker.Instance.canPromote.Count > 0));
				Run("scene 3", "wait 3");
				Assert.Contains("AppPromoAdButton", Run("show"));
			}
			Assert.Single(Regex.Matches(Log, @"\[server\] GET \S*/icon.png"));
		}
	}
}
