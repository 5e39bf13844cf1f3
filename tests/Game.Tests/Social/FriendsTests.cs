using System.Linq;
using System.Text.RegularExpressions;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Social;

/// <summary>Jobs 38, 40 and 41: Facebook invite/share/poke, the referral link, and social rewards.</summary>
public class FriendsTests : SocialTest
{
	[Fact]
	public void AnInviteLinkFollowedOnAnotherInstallPaysBothPlayersOnce()
	{
		StartGame();
		string a = null, link = null;
		Run("click FbSettingButton"); // the invite link names the signed-in player, once Firebase is up
		Assert.True(Until(() => (link = Regex.Match(Log, @"Generated base link : (\S+invitedby=" + (a = Dalmelix.Instance.UserId) + @"&\S+)").Groups[1].Value) != ""));
		Run("link " + link, "wait 1");
		Assert.Null(DalmelixLinkFriendsManager.Instance.GetReferalFriend()); // not oneself

		OtherInstall("b", "new-player"); // not a friend: a friend's entry on the friends board carries no referral gift
		Run("link " + link, "wait 1", "click FbSettingButton", "wait 8");
		Assert.Equal(a, DalmelixLinkFriendsManager.Instance.GetReferalFriend().FriendId);
		Run("link " + link.Replace(a, "someone-else"), "wait 2");
		Assert.Equal(a, DalmelixLinkFriendsManager.Instance.GetLocalLinkFriends().Single(f => f.IsReferral).FriendId);
		Assert.Single(Regex.Matches(Log, "Adding Gems: 10 Reason: FriendReferal_Accept"));

		OtherInstall(null, null); // the referrer's link friends are fetched again 6 h after its first start; the map opens the friends board
		Run("pause", "wait 21600", "resume", "wait 3", "scene 3", "wait 3");
		var entry = UnityEngine.Object.FindObjectsOfType<MogasLBFriendUI>().Single(f => f.ReferalGift.activeSelf).gameObject; // the entry showing the gift
		Run($"click {entry.name} {UnityEngine.Host.Engine.ActiveObjects().Where(o => o.name == entry.name).ToList().IndexOf(entry) + 1}", "wait 3");
		Assert.Contains("Adding Gems: 10 Reason: FriendReferal_Invite", Log);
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
