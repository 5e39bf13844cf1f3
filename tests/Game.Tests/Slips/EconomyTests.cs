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
		public void AnInterstitialStartsTheGapBeforeTheNext()
		{
			Boot();
			Engine.Run(12f);
			AdvManager.Instance.ShowInterstitial();

			Assert.True(AdvManager.Instance.GetLastAdShownDeltaSec() < 1f);
		}
	}
}
