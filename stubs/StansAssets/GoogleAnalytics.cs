// Stand-in for Stan's Assets Google Analytics (SA.Analytics.Google): builds hits and writes each sent hit to the log; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Analytics.Google
{
	public enum HitType { Screen, Event, Transaction, Item }

	public class GA_Settings
	{
		public static readonly GA_Settings Instance = new GA_Settings();
		public string AppVersion => Application.version;
	}

	public class Client
	{
		readonly List<string> hit = new List<string>();

		public string UserId { get; set; } = string.Empty;

		public void CreateHit(HitType type) { hit.Clear(); hit.Add("t=" + type); }
		public void CreateScreenViewHit(bool nonInteraction) { CreateHit(HitType.Screen); if (nonInteraction) hit.Add("ni=1"); }
		public void SetCampaignSource(string source) { Manager.Instance.CampaignSource = source; hit.Add("cs=" + source); }
		public void SetCampaignName(string name) { Manager.Instance.CampaignName = name; hit.Add("cn=" + name); }
		public void SetCampaignMedium(string medium) { hit.Add("cm=" + medium); }

		public void Send()
		{
			Debug.Log("GoogleAnalytics hit: " + string.Join(" ", hit));
			hit.Clear();
		}

		public void SendEventHit(string category, string action, string label = null, long value = -1, bool interactive = true)
		{
			CreateHit(HitType.Event);
			hit.Add("ec=" + category); hit.Add("ea=" + action);
			if (!string.IsNullOrEmpty(label)) hit.Add("el=" + label);
			if (value >= 0) hit.Add("ev=" + value);
			if (!interactive) hit.Add("ni=1");
			Send();
		}

		public void SendScreenHit(string screenName) { CreateHit(HitType.Screen); hit.Add("cd=" + screenName); Send(); }

		public void SendTransactionHit(string id, string affiliation, string currency, float revenue, float shipping, float tax)
		{
			CreateHit(HitType.Transaction);
			hit.AddRange(new[] { "ti=" + id, "ta=" + affiliation, "cu=" + currency, "tr=" + revenue, "ts=" + shipping, "tt=" + tax });
			Send();
		}

		public void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currency)
		{
			CreateHit(HitType.Item);
			hit.AddRange(new[] { "ti=" + transactionId, "in=" + name, "ic=" + sku, "ip=" + price, "iq=" + quantity, "iv=" + category, "cu=" + currency });
			Send();
		}
	}

	public class Manager
	{
		public static readonly Manager Instance = new Manager();
		public static readonly Client Client = new Client();
		public static string ClientId => SystemInfo.deviceUniqueIdentifier;

		public string CampaignSource = string.Empty, CampaignName = string.Empty, CampaignContent = string.Empty;
	}
}
