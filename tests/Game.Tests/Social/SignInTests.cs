using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Social;

/// <summary>Jobs 36 and 37: game-services sign-in with its achievements, Facebook login and logout.</summary>
public class SignInTests : SocialTest
{
	static float Progress(string id) => UM_GameServiceManager.Instance.GetAchievementProgress(id);

	[Fact]
	public void ConnectSignsInAndTheRichAchievementReachesGameServices()
	{
		Boot();
		Assert.False(LoginManager.Instance.IsConnected);
		ItemManager.Instance.AddGems(GameServiceManager.AchievementValues.RICH, ReasonLabel.Testing);
		Assert.Equal(0f, Progress(GameServiceManager.AchievementIds.RICH));

		Run("call LoginManager.Connect");
		Assert.True(LoginManager.Instance.IsConnected);
		ItemManager.Instance.AddGems(1, ReasonLabel.Testing);
		Assert.Equal(100f, Progress(GameServiceManager.AchievementIds.RICH));
		Assert.Equal(0f, Progress(GameServiceManager.AchievementIds.RICHER));
	}

	[Fact]
	public void FacebookLoginRaisesOnLoginAndUnlocksTheFacebookAchievementThenLogsOut()
	{
		Boot();
		Engine.Run(3);
		int logins = 0;
		FacebookManager.OnLogin += () => logins++;
		Run("call LoginManager.Connect", "click FbSettingButton", "wait 2");

		Assert.NotEqual(0, logins);
		Assert.True(FacebookManager.Instance.IsValidLogin);
		Assert.True(FacebookManager.Instance.HasGrantedFriendsPermissions);
		Assert.Equal(100f, Progress(GameServiceManager.AchievementIds.ACHIEVEMENT_FB_ID));

		SPFacebook.Instance.Logout();
		Assert.False(FacebookManager.Instance.IsLoggedIn);
		Assert.Contains("Logging out from Dalmelix", Log);
	}
}
