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
		Run("wait 15"); // the server config with the partner apps comes with the device registration
		var early = Engine.CreateSceneObject<AppPromoAdButton>("EarlyPromo");
		Run("wait 2");
		Assert.False(early.gameObject.activeSelf);

		LevelPlayerPrefs.SetMaxUnlockedLevel(16);
		Engine.CreateSceneObject<AppPromoAdButton>("AppPromoAdButton");
		Run("wait 2", "click AppPromoAdButton", "wait 2", "call CrossPromoUI.Click");
		Assert.NotNull(CrossPromoUI.Instance.img.overrideSprite);
		Assert.Contains("OpenURL: market://details?id=com.example.samplepop", Log);
	}
}
