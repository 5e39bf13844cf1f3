/*
 * Stores dates and bools in PlayerPrefs as text (tick counts and bool.ToString output) and parses
 * them back, falling back to a default when a key is missing or unparsable.
 */
using UnityEngine;

using System;

namespace Welrinor {
	public class WelrinorPlayerPrefs {
		
		public WelrinorPlayerPrefs () {
			
		}
		
		public static bool HasKey(string key) {
			return PlayerPrefs.HasKey(key);
		}
		public static void SetDate(string key, DateTime value) {
			var val = value.Ticks;
			PlayerPrefs.SetString(key, val.ToString());
		}
		public static DateTime GetDate(string key) {
			var val = PlayerPrefs.GetString(key);
			long ticks = 0;
			// A missing key reads as an empty string, which fails TryParse, so the result is
			// MinValue.
			if ( long.TryParse(val, out ticks) ){
				return new DateTime(ticks);
			}
			
			return DateTime.MinValue;
		}
		
		public static DateTime GetDate(string key, DateTime defaulValue) {
			var val = PlayerPrefs.GetString(key);
			long ticks = 0;
			if ( long.TryParse(val, out ticks) ){
				return new DateTime(ticks);
			}
			
			return defaulValue;
		}

		public static void SetBool(string key, bool value) {
			PlayerPrefs.SetString(key, value.ToString());
		}

		/// <summary>
		/// bool.TryParse accepts the "True" or "False" text written by SetBool; any other text
		/// gives defaultValue.
		/// </summary>
		public static bool GetBool(string key, bool defaultValue = false) {
		    bool outVal ;
		    if ( PlayerPrefs.HasKey(key) && bool.TryParse(PlayerPrefs.GetString(key), out outVal)) {
		        return outVal;
		    }
		    return defaultValue;
		}
	}
}
