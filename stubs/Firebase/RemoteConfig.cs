// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, static API): keeps the defaults the game sets; a fetch completes at once with the values
// set on the console, a JSON object of key and value in remoteconfig.json in the data folder beside the server stand-in's store; activated values
// last across launches (remoteconfig-active.json) and answer before the defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

		static Dictionary<string, string> fetched, active;
		static string activeFile;

		public static ConfigValue GetValue(string key) => new ConfigValue(Active.TryGetValue(key, out var s) ? s : defaults.TryGetValue(key, out var v) ? v : null);

		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			_ = Active;
			fetched = Read(Path.Combine(UnityEngine.Application.persistentDataPath, "remoteconfig.json"));
			Info.LastFetchStatus = LastFetchStatus.Success;
			Info.FetchTime = DateTime.UtcNow;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched()
		{
			_ = Active;
			if (fetched == null) return false;
			active = fetched;
			fetched = null;
			File.WriteAllText(activeFile, JsonConvert.SerializeObject(active));
			return true;
		}

		// The values activated on this install, read again when the data folder changes (a new install, a new test).
		static Dictionary<string, string> Active
		{
			get
			{
				string file = Path.Combine(UnityEngine.Application.persistentDataPath, "remoteconfig-active.json");
				if (file != activeFile) { activeFile = file; active = Read(file); fetched = null; }
				return active;
			}
		}

		static Dictionary<string, string> Read(string file) => !File.Exists(file) ? new Dictionary<string, string>()
			: JObject.Parse(File.ReadAllText(file)).Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
	}
}
