/*
 * The game's JSON helpers over Newtonsoft.Json. Nothing here throws: a value that cannot be
 * written gives the fallback text, and text that is empty or cannot be read gives the default
 * value, with the error logged. The prefs helpers read and write JSON kept under a prefs key.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor json convert.
	/// </summary>
	public static class WelrinorJsonConvert
	{
		private static readonly JsonSerializerSettings ignoreNull = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
		};

		/// <summary>
		/// Writes the value as JSON, or returns fallback if it cannot be written.
		/// </summary>
		public static string Serialize(object value, string fallback = null)
		{
			return Write(value, Formatting.None, null, fallback);
		}

		public static string SerializeObject(object value, string fallback = null)
		{
			return Write(value, Formatting.None, null, fallback);
		}

		/// <summary>
		/// Writes the value as JSON without its null members.
		/// </summary>
		public static string SerializeObjectIgnoreNull(object value, Formatting format, string fallback = null)
		{
			return Write(value, format, ignoreNull, fallback);
		}

		/// <summary>
		/// Reads JSON text, or returns def if the text is empty or cannot be read.
		/// </summary>
		public static T Deserialize<T>(string json, T def = default(T))
		{
			if (string.IsNullOrEmpty(json))
			{
				return def;
			}

			try
			{
				T value = JsonConvert.DeserializeObject<T>(json);
				return value == null ? def : value;
			}
			catch (Exception ex)
			{
				WelrinorLog.Error("WelrinorJsonConvert: cannot read " + typeof(T) + ": " + ex.Message);
				return def;
			}
		}

		public static T DeserializeObject<T>(string json, T def = default(T))
		{
			return Deserialize(json, def);
		}

		/// <summary>
		/// Reads the JSON kept in ObscuredPrefs under key, or def when there is none.
		/// </summary>
		public static T DeserializeObscuredPrefs<T>(string key, T def = default(T))
		{
			return ObscuredPrefs.HasKey(key) ? Deserialize(ObscuredPrefs.GetString(key), def) : def;
		}

		/// <summary>
		/// Reads the JSON kept in PlayerPrefs under key, or def when there is none.
		/// </summary>
		public static T DeserializePlayerPrefs<T>(string key, T def)
		{
			return PlayerPrefs.HasKey(key) ? Deserialize(PlayerPrefs.GetString(key), def) : def;
		}

		/// <summary>
		/// Keeps the value as JSON in ObscuredPrefs under key.
		/// </summary>
		public static void SerializeObscuredPrefs(string key, object value)
		{
			string json = Serialize(value);
			if (json != null)
			{
				ObscuredPrefs.SetString(key, json);
			}
		}

		/// <summary>
		/// Copies the members found in the JSON text onto target.
		/// </summary>
		public static void PopulateObject(string json, object target)
		{
			if (string.IsNullOrEmpty(json) || target == null)
			{
				return;
			}

			try
			{
				JsonConvert.PopulateObject(json, target);
			}
			catch (Exception ex)
			{
				WelrinorLog.Error("WelrinorJsonConvert: cannot populate " + target.GetType() + ": " + ex.Message);
			}
		}

		private static string Write(object value, Formatting format, JsonSerializerSettings settings, string fallback)
		{
			try
			{
				return JsonConvert.SerializeObject(value, format, settings);
			}
			catch (Exception ex)
			{
				WelrinorLog.Error("WelrinorJsonConvert: cannot write " + (value == null ? "null" : value.GetType().ToString()) + ": " + ex.Message);
				return fallback;
			}
		}
	}
}
