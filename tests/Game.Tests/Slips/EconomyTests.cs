using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine.Host;
using ValbeNex;
using Welrinor;
using Xunit;

namespace Slips
{
	/// <summary>Daily spin, ads and social rewards on a fresh install.</summary>
	public class EconomyTests : GameTest
	{
		[Fact]
		public void AFreshInstallIsOfferedItsFreeSpin()
		{
			Boot();
			LevelPlayerPrefs.SetUnlock(15);

			Run("scene 3");

			Assert.Equal(1, ItemManager.Spins);
		}

		[Fact]
		public void APlayerPredictedToLeaveGetsTheChurnGift()
		{
			Boot();
			Engine.Run(1f);
			var remote = new Dictionary<string, object>(ValbeNexConfig.defaultConfigValues);
			remote["predicted_churn"] = true;
			remote["will_churn_strategy"] = (long)ValbeNexConfig.WillChurnStrategy.GiveGift;
			FirebaseRemoteConfig.SetDefaults(remote);
			try
			{
				AdminGiftChecker.Instance.Check();

				Assert.True(AdminGiftChecker.Instance.AwardGiftIfAny());
			}
			finally
			{
				FirebaseRemoteConfig.SetDefaults(ValbeNexConfig.defaultConfigValues);
			}
		}

		[Fact]
		public void AnInterstitialStartsTheGapBeforeTheNext()
		{
			Boot();
			Engine.Run(12f);
			AdvManager.Instance.ShowInterstitial();

			Assert.True(AdvManager.Instance.GetLastAdShownDeltaSec() < 1f);
		}

		[Fact]
		public void SharingRewardsAreOfferedToAPlayerWhoNeverShared()
		{
			Boot();
			LevelPlayerPrefs.SetUnlock(50);
			FacebookManager.Instance.Login();
			Engine.Run(1f);
			try
			{
				Assert.True(WelrinorSocialRewarder.Instance.IsAvailable(RewardAction.FB_POST));
				Assert.True(WelrinorSocialRewarder.Instance.IsAvailable(RewardAction.TWITTER_POST));
			}
			finally
			{
				SPFacebook.Instance.Logout();
			}
		}
	}
}
