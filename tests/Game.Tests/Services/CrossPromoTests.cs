using UnityEngine.Host;
using Xunit;

namespace Services;

/// <summary>Job 50: the cross-promotion button offers a partner app from the config server and opens its store page.</summary>
public class CrossPromoTests : Social.SocialTest
{
	[Fact]
	public void PromoButtonFromLevel16OffersThePartnerAppAndOpensItsStorePage()
	{
		Boot();
		// The partner apps come with the server config, after the device registration.
		Assert.True(Until(() => Welrinor.ConfigDownloader.Instance.config?.toPromote?.Count > 0));
		var early = Engine.CreateSceneObject<AppPromoAdButton>("EarlyPromo");
		Run("wait 2");
		Assert.False(early.gameObject.activeSelf);

		LevelPlayerPrefs.SetMaxUnlockedLevel(16);
		Engine.CreateSceneObject<AppPromoAdButton>("AppPromoAdButton");
		Run("wait 2", "click AppPromoAdButton", "wait 2", "call CrossPromoUI.Click");
		Assert.Contains("OpenURL: market://details?id=com.example.samplepop", Log);
	}
}
