using Welrinor;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace Slips
{
	/// <summary>A pushed admin gift is offered on the map.</summary>
	public class PushGiftTests : Social.SocialTest
	{
		[Fact]
		public void PushedGiftIsOfferedOnTheMap()
		{
			StartGame();
			Run("wait 3", "push AdminGift {\"Id\":\"p1\",\"Title\":\"Gift\",\"Message\":\"For you\",\"AwardCoins\":25,\"ExpiryUtc\":\"2030-01-01T00:00:00Z\"}", "scene 3", "wait 2", "click " + TextStrings.Get(rowIds.ID_OK), "wait 3");
			Assert.Equal(25, ItemManager.Gems);
		}
	}

	/// <summary>Neverland's Double Keys save the keys the results show.</summary>
	public class DoubleKeysTests : Flow.FlowTest
	{
		[Fact]
		public void DoubleKeysSaveTheKeysTheResultsShow()
		{
			StartGame(30);
			Run("scene 3", "wait 3", "click NeverlandButton", "wait 2", "click DoubleCollectiable", "click playBtnObj", "wait 5");
			var hud = NGameplayController.Instance;
			for (int shot = 0; shot < 30 && NItemManager.SilverKey + NItemManager.GoldKey == 0; shot++) Shoot(GameplayController.Instance);
			Run("wait 2");
			Assert.Equal(2, hud.SilverKey + hud.GoldKey);
			Assert.Equal(2, NItemManager.SilverKey + NItemManager.GoldKey);
		}
	}
}
