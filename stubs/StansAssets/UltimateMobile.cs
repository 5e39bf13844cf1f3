// Stand-in for Stan's Assets Ultimate Mobile (UM_*): game services start signed out and Connect() signs in the local test profile; billing connects and answers unpaid (every purchase ends cancelled; a restore finishes with nothing restored) with prices from a local product list; local notifications go to AndroidNotificationManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.Common.Pattern;
using UnityEngine;

public class UM_BaseResult
{
	public bool IsSucceeded { get; protected set; }
}

public class UM_Result : UM_BaseResult
{
	public string Error { get; private set; }
	public UM_Result(bool succeeded, string error = null) { IsSucceeded = succeeded; Error = error ?? string.Empty; }
}

public class UM_Score
{
	public long LongScore { get; private set; }
	public int Rank { get; private set; }
	public UM_Score(long score, int rank) { LongScore = score; Rank = rank; }
}

public class UM_Player
{
	public string PlayerId { get; private set; }
	public string Name { get; private set; }
	public Texture2D SmallPhoto { get; private set; }
	public event Action<Texture2D> SmallPhotoLoaded = delegate { };

	public UM_Player(string id, string name) { PlayerId = id; Name = name; }

	public void LoadSmallPhoto()
	{
		if (SmallPhoto == null) SmallPhoto = new Texture2D(96, 96);
		SmallPhotoLoaded(SmallPhoto);
	}
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected = delegate { };
	public static event Action OnPlayerDisconnected = delegate { };
	public static event Action<UM_Result> ActionFriendsListLoaded = delegate { };

	readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
	readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public bool IsConnected { get; private set; }
	public UM_Player Player { get; private set; }
	public List<string> FriendsList { get; private set; } = new List<string>();

	public void Connect()
	{
		IsConnected = true;
		if (Player == null) Player = new UM_Player(ServiceTestProfile.PlayerId, ServiceTestProfile.PlayerName);
		if (Application.platform == RuntimePlatform.IPhonePlayer) GameCenterManager.SignIn();
		else GooglePlayManager.Instance.SignIn();
		Debug.Log("UM_GameServiceManager: signed in as " + Player.Name + " (" + Player.PlayerId + ")");
		OnPlayerConnected();
	}

	public void LoadFriends()
	{
		if (!IsConnected) { ActionFriendsListLoaded(new UM_Result(false, "Not signed in")); return; }
		FriendsList = ServiceTestProfile.Friends();
		ActionFriendsListLoaded(new UM_Result(true));
	}

	public void FriendsLoadedFromCache(List<string> ids)
	{
		FriendsList = ids ?? new List<string>();
		ActionFriendsListLoaded(new UM_Result(true));
	}

	public UM_Player GetPlayer(string id)
	{
		if (Player != null && Player.PlayerId == id) return Player;
		return FriendsList.Contains(id) ? new UM_Player(id, ServiceTestProfile.FriendName(id) ?? id) : null;
	}

	public float GetAchievementProgress(string id) => achievements.TryGetValue(id, out var p) ? p : 0f;

	public void UnlockAchievement(string id)
	{
		if (!IsConnected) return;
		achievements[id] = 100f;
		Debug.Log("UM_GameServiceManager: achievement unlocked " + id);
	}

	public void RevealAchievement(string id) { Debug.Log("UM_GameServiceManager: achievement revealed " + id); }
	public void ShowAchievementsUI() { Debug.Log("UM_GameServiceManager: achievements UI"); }
	public void ShowLeaderBoardsUI() { Debug.Log("UM_GameServiceManager: leaderboards UI"); }
	public void ShowLeaderBoardUI(string id) { Debug.Log("UM_GameServiceManager: leaderboard UI " + id); }

	public void SubmitScore(string leaderboardId, long score)
	{
		if (!IsConnected) return;
		if (!scores.TryGetValue(leaderboardId, out var best) || score > best) scores[leaderboardId] = score;
		Debug.Log("UM_GameServiceManager: score " + score + " submitted to " + leaderboardId);
	}

	public UM_Score GetCurrentPlayerScore(string leaderboardId) =>
		IsConnected && scores.TryGetValue(leaderboardId, out var s) ? new UM_Score(s, 1) : null;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public int code;
	public string message;
	public UM_BillingConnectionResult(bool success, int code, string message) { isSuccess = success; this.code = code; this.message = message; }
}

public class UM_InAppProduct
{
	public string id, AndroidId, DisplayName, LocalizedPrice, CurrencyCode = "USD";
	public float ActualPriceValue;
	public bool IsConsumable;

	public UM_InAppProduct(string id, float price, bool consumable)
	{
		this.id = AndroidId = DisplayName = id;
		ActualPriceValue = price;
		IsConsumable = consumable;
		LocalizedPrice = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
	}
}

public class GooglePurchaseTemplate
{
	public string OriginalJson = string.Empty, Signature = string.Empty;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public string TransactionId = string.Empty;
	public UM_InAppProduct product;
	public GooglePurchaseTemplate Google_PurchaseInfo = new GooglePurchaseTemplate();
}

public class UM_InAppClient
{
	public event Action<UM_BillingConnectionResult> OnServiceConnected = delegate { };
	public event Action<UM_PurchaseResult> OnPurchaseFinished = delegate { };
	public event Action<UM_BaseResult> OnRestoreFinished = delegate { };

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		IsConnected = true;
		Debug.Log("UM_InAppPurchaseManager: connected to the local store (no payments here)");
		OnServiceConnected(new UM_BillingConnectionResult(true, 0, "Connected"));
	}

	public void Purchase(string productId)
	{
		var product = UM_InAppPurchaseManager.GetProductById(productId) ?? new UM_InAppProduct(productId, 0f, true);
		Debug.Log("UM_InAppPurchaseManager: purchase of " + productId + " cancelled (no payments here)");
		OnPurchaseFinished(new UM_PurchaseResult { isSuccess = false, product = product });
	}

	public void RestorePurchases()
	{
		Debug.Log("UM_InAppPurchaseManager: nothing to restore");
		OnRestoreFinished(new UM_Result(true));
	}
}

public static class UM_InAppPurchaseManager
{
	public static readonly UM_InAppClient Client = new UM_InAppClient();

	static readonly UM_InAppProduct[] products =
	{
		new UM_InAppProduct("GemSmall", 0.99f, true), new UM_InAppProduct("GemMedium", 4.99f, true),
		new UM_InAppProduct("GemLarge", 9.99f, true), new UM_InAppProduct("GemExtraLarge", 19.99f, true),
		new UM_InAppProduct("GemExtraExtraLarge", 49.99f, true), new UM_InAppProduct("StarterPack", 4.99f, true),
		new UM_InAppProduct("LevelUp1", 0.99f, true), new UM_InAppProduct("LevelUp2", 1.99f, true),
		new UM_InAppProduct("LevelUp5", 4.99f, true), new UM_InAppProduct("LevelUp10", 9.99f, true),
		new UM_InAppProduct("WelcomePack", 4.99f, false), new UM_InAppProduct("PremiumPack", 24.99f, false),
		new UM_InAppProduct("ChristmasPack", 9.99f, false), new UM_InAppProduct("IndependencePack", 9.99f, false),
	};

	public static UM_InAppProduct GetProductById(string id) => Array.Find(products, p => p.id == id);
}

public enum UM_PlatformDependencies { Android, UWP_AMAZON }

public class UltimateMobileSettings
{
	public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();
	public UM_PlatformDependencies PlatformEngine = UM_PlatformDependencies.Android;
}

public class UM_NotificationController : Singleton<UM_NotificationController>
{
	public int ScheduleLocalNotification(string title, string message, int seconds) =>
		AndroidNotificationManager.Instance.ScheduleLocalNotification(title, message, seconds);
}
