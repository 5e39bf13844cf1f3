using Xunit;

namespace Services;

/// <summary>Job 50: the cross-promotion button offers a partner app from the config server and opens its store page.</summary>
public class CrossPromoTests : Social.SocialTest
{
	[Fact]
	public void PromoButtonFromLevel16OffersThePartnerAppAndOpensItsStorePage()
	{
		Boot();
		// The partner apps come with the server config, after the device registration; each is checked as not installed.
		Assert.True(Until(() => AppInstallChecker.Instance.AllChecked && AppInstallChecker.Instance.canPromote.Count > 0));
		Run("scene 3", "wait 2");
		Assert.Contains("[host] no active object", Run("click AppPromoAdButton"));

		LevelPlayerPrefs.SetMaxUnlockedLevel(16);
		Run("scene 3", "wait 2", "click AppPromoAdButton", "wait 2", "call CrossPromoUI.Click");
		Assert.Contains("OpenURL: market://details?id=com.example.samplepop", Log);
	}
}
