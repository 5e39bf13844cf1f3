// Stand-in for CodeStage Anti-Cheat Toolkit (namespace CodeStage.AntiCheat.ObscuredTypes): values kept plainly, ObscuredPrefs in PlayerPrefs under the same keys.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		// A null key reads and writes as the empty key.
		static string K(string key) => key ?? "";

		public static bool HasKey(string key) => PlayerPrefs.HasKey(K(key));
		public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(K(key));
		public static void DeleteAll() => PlayerPrefs.DeleteAll();

		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(K(key), defaultValue);
		public static void SetString(string key, string value) => PlayerPrefs.SetString(K(key), value);

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(K(key), defaultValue);
		public static void SetInt(string key, int value) => PlayerPrefs.SetInt(K(key), value);

		public static bool GetBool(string key) => GetBool(key, false);
		public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(K(key), defaultValue ? 1 : 0) != 0;
		public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(K(key), value ? 1 : 0);

		public static long GetLong(string key) => GetLong(key, 0L);
		public static long GetLong(string key, long defaultValue) =>
			long.TryParse(PlayerPrefs.GetString(K(key), ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		public static void SetLong(string key, long value) => PlayerPrefs.SetString(K(key), value.ToString(CultureInfo.InvariantCulture));
	}

	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		int value;
		ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.value;
		public bool Equals(ObscuredInt other) => value == other.value;
		public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool value;
		ObscuredBool(bool value) { this.value = value; }
		public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
		public static implicit operator bool(ObscuredBool value) => value.value;
		public bool Equals(ObscuredBool other) => value == other.value;
		public override bool Equals(object obj) => obj is ObscuredBool o && Equals(o);
		public override int GetHashCode() => value.GetHashCode();
		public override string ToString() => value.ToString();
	}
}
