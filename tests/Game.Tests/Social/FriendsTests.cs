using System;
using System.Reflection;
using Firebase.DynamicLinks;
using UnityEngine.Host;
using ValbeNex;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Social;

/// <summary>Jobs 38, 40 and 41: Facebook invite/share/poke, the referral link, and social rewards.</summary>
public class FriendsTests : SocialTest
{
	void StartAndLogIn()
	{
		Boot();
		Run("wait 3", "click FbSettingButton", "wait 2");
		Assert.True(FacebookManager.Instance.IsValidLogin);
	}

	[Fact]
	public void SharePokeAndInviteReportBack()
	{
		StartAndLogIn();
		bool? shared = null, poked = null, invited = null;
		FbAppRequestManager.Instance.ShareMe(ok => shared = ok);
		FbAppRequestManager.Instance.Poke(SPFacebook.Instance.friendsIds[0], null, ok => poked = ok);
		FbAppRequestManager.Instance.InviteAll(ok => invited = ok);

		Assert.True(shared);
		Assert.True(poked);
		Assert.False(invited); // below level 23 there is no one to invite
	}

	// The OS hands the app a followed link as Firebase's DynamicLinkReceived event.
	static void Receive(string url)
	{
		var handler = (EventHandler<ReceivedDynamicLinkEventArgs>)typeof(DynamicLinks)
			.GetField(nameof(DynamicLinks.DynamicLinkReceived), BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		handler(null, With<ReceivedDynamicLinkEventArgs>("ReceivedDynamicLink", With<ReceivedDynamicLink>("Url", new Uri(url))));
	}

	static T With<T>(string property, object value) where T : new()
	{
		var o = new T();
		typeof(T).GetProperty(property).SetValue(o, value);
		return o;
	}

	[Fact]
	public void InviteLinkIsMadeAndAFollowedLinkSavesTheReferrer()
	{
		Boot();
		Run("wait 3");
		Assert.StartsWith("https://frozenpop.page.link/", ValbeNexDynamicLinks.Instance.GetDynamicLink());

		Receive("https://frozenpop.calvolin.example/?invitedby=" + Dalmelix.Instance.UserId + "&name=Me&dp=1");
		Assert.Null(DalmelixLinkFriendsManager.Instance.GetReferalFriend());

		Receive("https://frozenpop.calvolin.example/?invitedby=referrer-7&name=Ann&dp=3");
		Assert.Equal("referrer-7", DalmelixLinkFriendsManager.Instance.GetReferalFriend().FriendId);
	}

	[Fact]
	public void SocialRewardsOpenAtLevel50AndFacebookLoginPaysGemsADayAfterInstall()
	{
		Boot();
		Run("wait 3");
		LevelPlayerPrefs.SetMaxUnlockedLevel(49);
		var offer = Engine.CreateSceneObject<FreeSocialRewardsButton>("FreeSocialRewardsButton");
		var button = offer.GetComponentInChildren<UnityEngine.UI.Button>(true);
		Engine.Step();
		Assert.False(button.interactable);
		LevelPlayerPrefs.SetMaxUnlockedLevel(50);
		offer.CheckRewardsAvailable();
		Assert.True(button.interactable);

		var rewarder = WelrinorSocialRewarder.Instance;
		var reward = new WelrinorSocialRewarder.Reward(RewardType.GOLD, rewarder.GetCoinReward(RewardAction.FB_LOGIN));
		Assert.False(rewarder.IsAvailable(RewardAction.FB_LOGIN));
		WelrinorEventManager.Instance.ResetEventTo("SocialRewarder.FbLoginKey", 3600, UnbiasedTime.Instance.UtcNow());
		int gems = ItemManager.Gems;
		rewarder.Act(RewardAction.FB_LOGIN, reward);
		Run("wait 2");
		var c = UnityEngine.Resources.FindObjectsOfTypeAll<CollectReward>()[0]; c.gameObject.AddComponent<TweenMe>(); c.FireClick();
		Run("wait 3");
		Assert.Equal(gems + reward.quantity, ItemManager.Gems);
		Assert.False(rewarder.IsAvailable(RewardAction.FB_LOGIN));
	}
}
