using ValbeNex;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Social;

/// <summary>Jobs 38, 40 and 41: Facebook invite/share/poke, the referral link, and social rewards.</summary>
public class FriendsTests : SocialTest
{
	[Fact]
	public void InviteLinkIsMadeAndAFollowedLinkSavesTheReferrer()
	{
		Boot();
		Assert.True(Until(() => ValbeNexDynamicLinks.Instance.GetDynamicLink().StartsWith("https://frozenpop.page.link/")));

		Run("link https://frozenpop.calvolin.example/?invitedby=" + Dalmelix.Instance.UserId + "&name=Me&dp=1", "wait 1");
		Assert.Null(DalmelixLinkFriendsManager.Instance.GetReferalFriend());

		Run("link https://frozenpop.calvolin.example/?invitedby=referrer-7&name=Ann&dp=3", "wait 1");
		Assert.Equal("referrer-7", DalmelixLinkFriendsManager.Instance.GetReferalFriend().FriendId);
	}

	[Fact]
	public void SocialRewardsOpenAtLevel50AndFacebookLoginPaysGemsADayAfterInstall()
	{
		LevelPlayerPrefs.SetMaxUnlockedLevel(49);
		Boot();
		Run("wait 3", "scene 3", "wait 2");
		var offer = UnityEngine.Object.FindObjectOfType<FreeSocialRewardsButton>();
		var button = offer.GetComponentInChildren<UnityEngine.UI.Button>(true);
		Assert.False(button.interactable);
		LevelPlayerPrefs.SetMaxUnlockedLevel(50);
		offer.CheckRewardsAvailable();
		Assert.True(button.interactable);

		Assert.False(WelrinorSocialRewarder.Instance.IsAvailable(RewardAction.FB_LOGIN)); // not in the first 24 hours
		Run("pause", "wait 86400", "resume", "wait 1");
		int gems = ItemManager.Gems;
		Run("call FreeSocialRewardsButton.ButtonClicked", "wait 1", "click FB_LOGIN", "wait 3", "click CollectReward", "wait 3");
		Assert.True(ItemManager.Gems > gems);
		Assert.False(WelrinorSocialRewarder.Instance.IsAvailable(RewardAction.FB_LOGIN));
	}
}
