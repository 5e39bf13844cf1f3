// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, static API): keeps the defaults the game sets and answers them; a fetch completes at once with no remote values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }
	public enum FetchFailureReason { Invalid, Throttled, Error }

	public struct ConfigValue
	{
		readonly object value;
		internal ConfigValue(object value) { this.value = value; }

		public string StringValue => value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
		public bool BooleanValue
		{
			get
			{
				string s = StringValue.Trim().ToLowerInvariant();
				return s == "true" || s == "1" || s == "yes" || s == "on" || s == "y" || s == "t";
			}
		}
		public long LongValue => long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (long)DoubleValue;
		public double DoubleValue => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
	}

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
		public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;
		public DateTime FetchTime { get; internal set; }
		public DateTime ThrottledEndTime { get; internal set; }
	}

	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

		public static ConfigInfo Info { get; } = new ConfigInfo();

		public static void SetDefaults(IDictionary<string, object> values)
		{
			defaults.Clear();
			foreach (var kv in values) defaults[kv.Key] = kv.Value;
		}

		public static ConfigValue GetValue(string key) => new ConfigValue(defaults.TryGetValue(key, out var v) ? v : null);

		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			Info.LastFetchStatus = LastFetchStatus.Success;
			Info.FetchTime = DateTime.UtcNow;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched() => false;
	}
}
