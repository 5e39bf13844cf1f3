using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix.API;
using Xunit;
using static Google2u.Localization;

namespace Flow;

/// <summary>Jobs 3 and 23: the menu's referral gift dialog, the map's free timed treasure.</summary>
public class MenuAndTreasureTests : FlowTest
{
	static bool Active(string name) => GameObject.Find(name) != null;

	[Fact]
	public void MenuGreetsAReferredNewPlayerOnceAndKeepsTheReferralGiftShown()
	{
		StartGame();
		int from = Log.Length;

		DalmelixLinkFriendsManager.Instance.SaveReferalFriendWithId("referrer-1", "Ann", "3");
		Run("wait 1");
		Assert.Single(Regex.Matches(Log.Substring(from), "Dialog: " + Regex.Escape(TextStrings.Get(rowIds.ID_INVITE_FRIEND_GIFT_TITLE)) + " : .*Ann"));
		Assert.False(Active("ReferalGift"));

		Run("click " + TextStrings.Get(rowIds.ID_OK), "wait 1");
		DalmelixLinkFriendsManager.Instance.SaveReferalFriendWithId("referrer-1", "Ann", "3");
		Run("wait 1");
		Assert.True(Active("ReferalGift"));
		Assert.Single(Regex.Matches(Log.Substring(from), "Dialog: "));

		Restart();
		Assert.True(Active("ReferalGift"));
	}

	[Fact]
	public void TreasureCountsDownUntilReadyThenAwardsTheOneRewardPickedOfThree()
	{
		StartGame(12);
		Run("click Play", "wait 3");
		Assert.Equal(3, Scene);
		var gift = Object.FindObjectOfType<LocalGiftUI>();
		string countdown = "Dialog: " + TextStrings.Get(rowIds.ID_TREASURE) + " : ";
		int from = Log.Length;

		Run("click LocalGiftUI", "wait 1");
		Assert.Contains(countdown, Log.Substring(from));
		Assert.Null(Object.FindObjectOfType<FreeGiftUI>());

		Run("wait 300", "click LocalGiftUI", "wait 2");
		var boxes = Object.FindObjectsOfType<GiftBox>().OrderBy(b => b.name).ToArray();
		Assert.Equal(3, boxes.Length);
		Assert.Equal(3, gift.Rewards.Length);
		from = Log.Length;

		Run("click GiftBox2", "wait 6");
		Assert.Equal("Awarding: " + gift.Rewards[1], Regex.Matches(Log.Substring(from), @"Awarding: \[.*\]").Single().Value);
		Assert.Null(Object.FindObjectOfType<FreeGiftUI>());

		// The timer starts again.
		from = Log.Length;
		Run("click LocalGiftUI", "wait 1");
		Assert.Contains(countdown, Log.Substring(from));
	}
}
