using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using ValbeNex;

/// <summary>
/// Placed in the first scene: initialises the managers in the order they depend on each other,
/// then opens the menu.
/// </summary>
public class AppManager : MonoBehaviour
{
	void Awake()
	{
		// Settings and timers come first: everything below reads userSetting or registers timers.
		WelrinorSetting.Instance.Initialize();
		WelrinorEventManager.Instance.Initialize();

		// Local data (WelrinorIdentifiers is initialised by DalmelixAPI below).
		WelrinorLowMemoryTrigger.Instance.Initialize();
		InMemoryMap.Instance.Initialize();

		// Game state; UnlockManager before BubbleThemeManager, which asks it.
		UnlockManager.Instance.Initialize();
		ItemManager.Instance.Initialize();
		BoostManager.Instance.Initialize();
		BubbleThemeManager.Instance.Initialize();
		LevelUpMonitor.Instance.Initialize();
		LevelUpPriceManager.Instance.Initialize();
		GoalManager.Instance.Initialize();
		WelrinorSkillProfiler.Instance.Initialize();
		CoinManager.Instance.Initialize();
		LevelsConfigDownloader.Instance.Initialize();
		GlobalData.LoadLevelData();
		WelrinorMapAchievementManager.Instance.Initialize();
		PlayGiftManager.Instance.Initialize();
		CrownRushManager.Instance.Initialize();

		// Firebase, then the remote-config listeners.
		ValbeNexInitializer.Instance.Initialize();
		SaleManager.Instance.Initialize();
		AppVersionReader.Instance.Initialize();
		AppInstallChecker.Instance.Initialize();
		NeverlandManager.Instance.Initialize();

		// Backend.
		DalmelixAPI.Instance.Initialize();
		// After DalmelixAPI has loaded the saved server config, which an unclaimed gift is read from.
		AdminGiftChecker.Instance.Initialize();
		Dalmelix.Instance.Initialize(Communicator.MOGAS_IDENTITY);
		DalmelixTourneyManager.Instance.Initialize();
		DalmelixLinkFriendsManager.Instance.Initialize();

		// Store, ads, social, notifications.
		BillingManager.Instance.Initialize();
		AdvManager.Instance.Initialize();
		FacebookManager.Instance.Initialize();
		LoginManager.Instance.Initialize();
		TwitterManager.Instance.Initialize();
		WelrinorSocialRewarder.Instance.Initialize();
		LocalNotifications.Instance.Initialize();
		ViewPortRectManager.Instance.Initialize();

		WelrinorSceneManager.LoadSceneAsync(Constants.Levels.MenuScene());
	}
}
