using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Economy;

/// <summary>Jobs 26–27: server-targeted admin gifts and the one-time churn gift.</summary>
public class AdminGiftTests : EconomyTest
{
	// The operator lists gifts of 25 gems (id, days to expiry, device) in the server's game config.
	void ServerOffers(params (string id, int days, string device)[] gifts) => Operator("server.json", "{\"GameConfig\":{\"toAward\":[" + string.Join(",", gifts.Select(g =>
		$"{{\"Id\":\"{g.id}\",\"Title\":\"Gift {g.id}\",\"Message\":\"25 gems\",\"DeviceId\":\"{g.device}\",\"AwardCoins\":25,\"ExpiryUtc\":\"{DateTime.UtcNow.AddDays(g.days):o}\"}}")) + "]}}");

	static string Me => UnityEngine.SystemInfo.deviceUniqueIdentifier;

	// The server is asked 10 s after the start; then the map offers what it served.
	void ToMap() { Run("wait 8"); OpenMap(); }

	int Offered(string title) => Regex.Matches(Log, "Dialog: " + title).Count;

	[Fact]
	public void TargetedGiftIsAwardedOnceAndStaysUsedAfterARestart()
	{
		ServerOffers(("g1", 1, Me));
		StartGame();
		ToMap();
		Run("click OK", "wait 3");
		Assert.Equal(25, ItemManager.Gems);

		Restart();
		ToMap();
		Assert.Equal(1, Offered("Gift g1"));
		Assert.Equal(25, ItemManager.Gems);
	}

	[Fact]
	public void ExpiredOrOthersGiftsAreNotOfferedAndClosingSnoozesTheGift()
	{
		ServerOffers(("old", -1, Me), ("theirs", 1, "another-device"), ("g2", 1, Me));
		StartGame();
		ToMap();
		Run("click Close", "wait 1");
		ToMap();
		Assert.Equal(1, Offered("Gift g2"));
		Assert.Equal(0, Offered("Gift old") + Offered("Gift theirs"));
		Assert.Equal(0, ItemManager.Gems);
	}

	[Fact]
	public void PredictedChurnerGetsTheChurnGiftOnce()
	{
		Operator("remoteconfig.json", "{\"predicted_churn\": true, \"will_churn_strategy\": 1}");
		StartGame();
		ToMap();
		Run("click Collect", "wait 3");
		Assert.Matches(@"Awarding: \[(GEMS|INFINITE_LIFE):\d+:FirebaseChurnGift\]", Log);
		Assert.Contains("AdminGiftChecker.PP_FIREBASE_CHURN_GIVEN = 1", Run("prefs"));
	}
}
