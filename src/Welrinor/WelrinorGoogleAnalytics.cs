/*
 * The game's Google Analytics wrapper: hands every hit on to the SA.Analytics.Google client, which
 * logs it. Client is the instance, for the static-style calls. LastEvent keeps the last event for
 * crash and low-memory reports, and SetScreen sends a screen view that later events belong to.
 */
using SA.Analytics.Google;

namespace Welrinor
{
	/// <summary>
	/// Welrinor google analytics.
	/// </summary>
	public class WelrinorGoogleAnalytics : WelrinorSingleton<WelrinorGoogleAnalytics>
	{
		/// <summary>
		/// The analytics client (this instance).
		/// </summary>
		public static WelrinorGoogleAnalytics Client
		{
			get
			{
				return Instance;
			}
		}

		/// <summary>
		/// The last event sent, as category_action_label.
		/// </summary>
		public static string LastEvent { get; private set; }

		/// <summary>
		/// Sends an event. The two custom dimensions and the screen name are GA extras that the
		/// client here does not carry.
		/// </summary>
		public void SendEventHit(string category, string action, string label = null, long value = -1, string dimension1 = null, string dimension2 = null, string screen = null, bool nonInteraction = false)
		{
			LastEvent = category + "_" + action + "_" + label;
			Manager.Client.SendEventHit(category, action, label, value, !nonInteraction);
		}

		public void SendTransactionHit(string id, string affiliation, string currency, float revenue, float shipping, float tax)
		{
			Manager.Client.SendTransactionHit(id, affiliation, currency, revenue, shipping, tax);
		}

		public void SendItemHit(string id, string itemName, string sku, float price, int quantity, string category, string currency)
		{
			Manager.Client.SendItemHit(id, itemName, sku, price, quantity, category, currency);
		}

		/// <summary>
		/// Sends a view of this screen.
		/// </summary>
		public void SetScreen(string screenName)
		{
			Manager.Client.SendScreenHit(screenName);
		}

		/// <summary>
		/// Logs the player's custom dimensions (max level).
		/// </summary>
		public void SendCustomDimensions()
		{
			WelrinorLog.Info("GoogleAnalytics dimensions: maxLevel=" + GetMaxLevel());
		}

		/// <summary>
		/// Forgets the remembered last event.
		/// </summary>
		public void DeleteCache(bool all)
		{
			LastEvent = null;
		}

		/// <summary>
		/// Highest level unlocked.
		/// </summary>
		public int GetMaxLevel()
		{
			return LevelPlayerPrefs.GetMaxUnlockedLevel();
		}

		/// <summary>
		/// The level being played, or the highest unlocked one outside a level.
		/// </summary>
		public int GetCurrentOrMaxLevel()
		{
			return Constants.Levels.IsGame() ? GlobalData.GetCurrentLevel() : GetMaxLevel();
		}
	}
}
