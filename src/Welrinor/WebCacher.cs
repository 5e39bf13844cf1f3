/*
 * Caches web answers in PlayerPrefs for a number of hours, so repeated queries are answered
 * without a request. An entry past its expiry is deleted when it is next looked up; an entry
 * added for zero hours is not kept.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Web answer cache.
	/// </summary>
	public class WebCacher : WelrinorSingleton<WebCacher>
	{
		private const string PP_KEY_DATA = "WebCacher.Data.";
		private const string PP_KEY_EXPIRY = "WebCacher.Expiry.";

		/// <summary>
		/// Whether an unexpired answer is cached for key.
		/// </summary>
		public bool HasCache(string key)
		{
			if (!PlayerPrefs.HasKey(PP_KEY_EXPIRY + key))
			{
				return false;
			}

			long ticks;
			if (long.TryParse(PlayerPrefs.GetString(PP_KEY_EXPIRY + key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) && DateTime.UtcNow.Ticks < ticks)
			{
				return true;
			}

			PlayerPrefs.DeleteKey(PP_KEY_EXPIRY + key);
			PlayerPrefs.DeleteKey(PP_KEY_DATA + key);
			return false;
		}

		/// <summary>
		/// The cached answer for key, or null when there is none.
		/// </summary>
		public string GetCache(string key)
		{
			return HasCache(key) ? PlayerPrefs.GetString(PP_KEY_DATA + key) : null;
		}

		/// <summary>
		/// Keeps data for key during the given hours.
		/// </summary>
		public void AddToCache(string key, string data, int hours)
		{
			if (hours <= 0 || data == null)
			{
				return;
			}

			PlayerPrefs.SetString(PP_KEY_DATA + key, data);
			PlayerPrefs.SetString(PP_KEY_EXPIRY + key, DateTime.UtcNow.AddHours(hours).Ticks.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
		}
	}
}
