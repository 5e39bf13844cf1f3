/*
 * Builds and shows the purchase confirmation for an in-app product SKU, picks which SKU to suggest
 * from a player's past spending and unlocks, and maps SKUs to their icons, titles, descriptions
 * and bonus gold. BuyItem first calls ShowEnableBilling, which falls back to ShowEnableInternet,
 * and only opens a buy dialog once billing is connected. The title, description, icon and theme
 * helpers fill that dialog. When time is stopped for a dialog, the dialog's close callback starts
 * it again, and the purchase itself is passed to BillingManager from the same callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GUIAnimator;
using Welrinor;

public class BuyDialog : WelrinorSingleton<BuyDialog>
{
	/// <summary>
	/// Returns true when it has shown the no-internet message, so the caller stops its own flow.
	/// </summary>
	public bool ShowEnableInternet()
	{
		if (WelrinorReachability.Instance.IsOffline)
		{
			WelrinorDialog.Instance.Show (TextStrings.Get(Google2u.Localization.rowIds.ID_NO_INTERNET), 
				"Frozen Pop", null);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true whenever the caller should not go on to buy: either the offline message or the
	/// enable-billing message was shown. When offline, the time is not stopped, because the method
	/// returns before reaching the StopTime call.
	/// </summary>
	public bool ShowEnableBilling( bool stopTime = false )
	{
		if( UM_InAppPurchaseManager.Client.IsConnected == false )
		{
			if (ShowEnableInternet ())
				return true;
				
			if( stopTime )
				TimeScalor.Instance.StopTime();

			string msgEnableIAP = TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_IAP);
			string msgEnableBilling = TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_BILLING);
			// Closing the prompt with any button restarts time if it was stopped here, and retries
			// billing initialization so a later tap can succeed.
			WelrinorDialog.Instance.Show( msgEnableIAP, msgEnableBilling ).Closed += ((buttonText) => {
				if (stopTime)
					TimeScalor.Instance.StartTime();

				BillingManager.Instance.Initialize();
			});
			
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Returns null, with no dialog, when billing is unavailable or the SKU is unknown to the
	/// store. Callers must check for null before using the result. Empty title or message arguments
	/// are filled from the SKU lookups below.
	/// </summary>
	public IWelrinorDialog BuyItem(string itemSku, string title = null, string message = null, bool stopTime = true, string source = "", WelrinorPivot pivot = WelrinorPivot.None, bool isLevelUp = false)
	{
		if (ShowEnableBilling(stopTime))
		{
			return null;
		}

		UM_InAppProduct item = UM_InAppPurchaseManager.GetProductById(itemSku);
		if (item == null)
		{
			WelrinorLog.Error(name + " : Invalid sku:" + itemSku);
			return null;
		}

		if (string.IsNullOrEmpty (title))
		{
			title = GetItemTitle (itemSku);
		}

		if (string.IsNullOrEmpty (message))
		{
			message = GetItemDescription (itemSku);
		}

		// FormKC normalization turns compatibility characters in the store's price string, such as
		// full-width digits, into their plain forms. The same string becomes the buy button's
		// label and is later compared with the pressed button's text.
		string buyText = item.LocalizedPrice.Normalize (System.Text.NormalizationForm.FormKC);

		if( stopTime )
			TimeScalor.Instance.StopTime();

		IWelrinorDialog dialog = null;
		// The four pack SKUs use the themed pack dialog. Every other SKU uses the plain buy
		// dialog.
		if (itemSku == "WelcomePack" || itemSku == "PremiumPack" || itemSku == "IndependencePack" || itemSku == "ChristmasPack")
		{
			dialog = WelrinorDialog.Instance.ShowBuyPack( GetTheme(itemSku), GetItemIcon (itemSku), message, BillingManager.Instance.GetRewardNumber(itemSku, false), title, buyText, pivot);
		}
		else
		{
			bool enableFreeTreasureText = !(itemSku == "LevelUp1" || itemSku == "LevelUp2" || itemSku == "LevelUp5" || itemSku == "LevelUp10");
			
			// The free-treasure text is shown only when the SKU has bonus gold. For example, a gem
			// SKU rewarding 550 gold against a base of 500 gives 50 and shows it, while level-up
			// SKUs get 0 from GetBonusCoin.
			int bonusCoins = GetBonusCoin (itemSku);
			enableFreeTreasureText = bonusCoins > 0;
			
			dialog = WelrinorDialog.Instance.ShowBuy( GetItemIcon (itemSku), title, message, buyText, BillingManager.Instance.GetRewardNumber(itemSku, false), bonusCoins.ToString(), enableFreeTreasureText, pivot, !isLevelUp ? "free treasure" : null);
		}
		
		// The purchase starts only when the pressed button's text equals the price label. Any
		// other close just dismisses the dialog. Time is restarted in both cases.
		dialog.SubscribeClosed ((buttonText) => 
																{
																	if (!string.IsNullOrEmpty(buttonText) && buttonText.Equals(buyText))
																	{
																		BillingManager.Instance.Purchase(item.id, "BuyDialog." + source);
																	}
																	
																	if( stopTime )
																		TimeScalor.Instance.StartTime();
				
		}
		);

		return dialog;
	}

	/// <summary>
	/// Unknown SKUs fall back to the welcome theme.
	/// </summary>
	private SeasonalPackManager.PackType GetTheme(string itemSku)
	{
		if (itemSku == "PremiumPack") return SeasonalPackManager.PackType.PREMIUM;
		else if(itemSku == "WelcomePack") return SeasonalPackManager.PackType.WELCOME;
		else if(itemSku == "IndependencePack") return SeasonalPackManager.PackType.INDEPENDENCE;
		else if(itemSku == "ChristmasPack") return SeasonalPackManager.PackType.CHRISTMAS;
		return SeasonalPackManager.PackType.WELCOME;
	}

	/// <summary>
	/// Chooses by total dollars spent: 5 or less gives LevelUp1, 25 or less gives LevelUp2, and
	/// anything above gives LevelUp5. For example, 10 dollars gives LevelUp2.
	/// </summary>
	public string GetProbableLevelUpSku()
	{
		string sku = "LevelUp1";

		if (LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 5)
			sku = "LevelUp1";
		else if (LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 25)
			sku = "LevelUp2";
		else
			sku = "LevelUp5";

		return sku;
	}

	/// <summary>
	/// At 20 dollars or more the pick is between the two largest gem SKUs, from 6 up to 20 it is
	/// between the large and extra-large SKUs, and below 6 it is always the medium SKU.
	/// </summary>
	public string GetProbableGoldSku()
	{
		if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 20)
		{
			return WelrinorRandom.getRandomBool () ? "GemExtraExtraLarge" : "GemExtraLarge";
		}
		else if(LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 6)
		{
			return WelrinorRandom.getRandomBool () ? "GemLarge" : "GemExtraLarge";
		}
		return "GemMedium";
	}

	/// <summary>
	/// Pack SKUs are considered only when both the bomb and magic boosts are unlocked. The welcome
	/// pack is offered until it is bought, and the premium pack after that. Seasonal packs are
	/// offered only during their season and while not yet bought. The three gem SKUs are always
	/// added once each.
	/// </summary>
	public string GetProbableProductSku()
	{
		List<string> probableList = new List<string>();
		if(UnlockManager.Instance.IsUnlocked(BoostType.Bomb) && UnlockManager.Instance.IsUnlocked(BoostType.Magic))
		{	
			if(!SeasonalPackManager.Instance.IsPackPurchased(SeasonalPackManager.PackType.WELCOME))
				probableList.AddN("WelcomePack", 5);
			else
				probableList.AddN("PremiumPack", 5);
			if(SeasonalPackManager.HasInstance && SeasonalPackManager.Instance.IsChristmas && !SeasonalPackManager.Instance.IsPackPurchased(SeasonalPackManager.PackType.CHRISTMAS))
				probableList.AddN("ChristmasPack", 10);
			if(SeasonalPackManager.HasInstance && SeasonalPackManager.Instance.IsIndependence && !SeasonalPackManager.Instance.IsPackPurchased(SeasonalPackManager.PackType.INDEPENDENCE))
				probableList.AddN("IndependencePack", 10);
		}
		probableList.Add("GemExtraExtraLarge");
		probableList.Add("GemExtraLarge");
		probableList.Add("GemLarge");

		return WelrinorRandom.pickRandom(probableList);
	}

	/// <summary>
	/// Unknown SKUs are logged and return null, so the dialog or item gets no sprite.
	/// </summary>
	public Sprite GetItemIcon(string sku)
	{
		switch (sku) 
		{
		case "GemSmall":
			return SpriteLoader.Instance.inAppItems.goldSmall;
		case "GemMedium":
			return SpriteLoader.Instance.inAppItems.goldMedium;
		case "GemLarge":
			return SpriteLoader.Instance.inAppItems.goldLarge;
		case "GemExtraLarge":
			return SpriteLoader.Instance.inAppItems.goldExtraLarge;
		case "GemExtraExtraLarge":
			return SpriteLoader.Instance.inAppItems.goldExtraExtraLarge;
		case "LevelUp1":
		case "LevelUp2":
		case "LevelUp5":
		case "LevelUp10":
			return SpriteLoader.Instance.GetLevelUpIcon();
		case "WelcomePack":
			return SpriteLoader.Instance.packSprites.welcome;
		case "PremiumPack":
			return SpriteLoader.Instance.packSprites.premium;
		case "IndependencePack":
			return SpriteLoader.Instance.packSprites.independence;
		case "ChristmasPack":
			return SpriteLoader.Instance.packSprites.christmas;
		}
		WelrinorLog.Error (sku + " has no Icon in Buydialog.GetItemIcon");
		return null;
	}

	/// <summary>
	/// Unknown SKUs are logged and return an empty title.
	/// </summary>
	public string GetItemTitle(string sku)
	{
		switch (sku) 
		{
		case "GemSmall":
		case "GemMedium":
		case "GemLarge":
		case "GemExtraExtraLarge":
		case "GemExtraLarge":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_GOLD);
		case "WelcomePack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_WELCOME_PACK);
		case "PremiumPack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_PREMIUM_PACK);
		case "IndependencePack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_INDEPENDENCE_PACK);
		case "ChristmasPack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_CHRISTMAS_PACK);
		case "LevelUp1":
		case "LevelUp2":
		case "LevelUp5":
		case "LevelUp10":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL_UP);
		}
		WelrinorLog.Error (sku + " has no title in Buydialog.GetItemTitle");
		return string.Empty;
	}

	public string GetItemDescription(string sku)
	{
		switch (sku)
		{
		case "GemSmall":
		case "GemMedium":
		case "GemLarge":
		case "GemExtraLarge":
		case "GemExtraExtraLarge":
			// The gem description shows the base gem count, not the reward count, which may
			// include a sale bonus.
			int gold = BillingManager.Instance.GetBaseGems(sku);
			return TextStrings.GetFmt(Google2u.Localization.rowIds.ID_GET_GOLD, gold);
		case "WelcomePack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_WELCOME_PACK_DESC);
		case "PremiumPack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_PREMIUM_PACK_DESC);
		case "IndependencePack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_INDEPENDENCE_PACK_DESC);
		case "ChristmasPack":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_CHRISTMAS_PACK_DESC);
		case "LevelUp1":
		case "LevelUp2":
		case "LevelUp5":
		case "LevelUp10":
			return TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL_UP_DESCRIPTION);
		}
		WelrinorLog.Error (sku + " has no description in Buydialog.GetItemDescription");
		return string.Empty;
	}

	//return amount of free gold is added compare with real price gold
	public int GetBonusCoin(string sku)
	{
		int bonusCoins = 0;
		BillingManager.Currency newGold = BillingManager.Instance.GetRewardNumber(sku, false);
		switch (sku)
		{
			case "GemSmall":
			case "GemMedium":
			case "GemLarge":
			case "GemExtraLarge":
			case "GemExtraExtraLarge":
				int gold = BillingManager.Instance.GetBaseGems(sku);
				bonusCoins = newGold.Gold - gold;
				break;
		}
		return bonusCoins;
	}
}
