/*
 * Supplies the game's remote configuration. The config property returns the last config fetched by
 * DalmelixAPIUserDeviceManager when there is one, and otherwise a default built lazily once.
 * ConfigDownloaded raises ConfigUpdated for each non-null config so listeners can re-read config.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using Welrinor.Dalmelix.API;
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;

namespace Welrinor
{
	public class ConfigDownloader : WelrinorSingleton<ConfigDownloader>
	{
		[System.Serializable]
		public class Config
		{
			// This will tell when was this config created, initialized by default to current datetime
			public DateTime DateCreated { get; set; }
			public Setting setting { get; set; }
			public string PromoAppDir { get; set; }
			public List<PromoApp> toPromote { get; set; }
			public List<AdminGift> toAward { get; set; }
			public List<string> whiteList { get; set; }
			public List<MogasGoals> mogasGoals { get; set; }
			public bool IsTester { get; set; }

			public Config()
			{
				// Initialize list and object on default config object
				this.DateCreated = System.DateTime.Now;
				this.setting = new Setting();
				this.PromoAppDir = "https://data.studio-host.example/frozenpop/crosspromo/";
				this.toPromote = new List<PromoApp>();
				this.toAward = new List<AdminGift>();
				this.whiteList = new List<string>();
				this.mogasGoals = new List<MogasGoals>();
				IsTester = false;
			}

            public void InitializeDefaultConfig() {
                // Replaces the local-clock DateCreated set by the constructor with UTC time from
                // UnbiasedTime; config calls it only for the default config it builds.
                DateCreated = UnbiasedTime.Instance.UtcNow();
            }

			public override string ToString()
			{
				// Returns indented JSON from SerializeObjectIgnoreNull instead of the type name.
				return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
			}

			[System.Serializable]
			public class Setting
			{
				public int MinGap { get; set; }
				/// <summary>
				/// Always 0: the property has no setter, so deserialized data cannot change it.
				/// </summary>
				public int MinGapAdLocation { get { return 0; } }
				public float Adjust { get; set; }
				public DateTime NewLevelsTime { get; set; }
				public string GoogleDevUrl { get; set; }
				public int AdLevelQuest { get; set; }
				public int AdLevelSpinWheel { get; set; }
				public int AdLevelLocalGift { get; set; }
				public int AdLevelMap { get; set; }
				public int AdLevelMenu { get; set; }
				public int AdLevelUnderground { get; set; }
				public override string ToString()
				{
					return string.Format("[Setting: MinGap={0}, MinGapAdLocation={1}, Adjust={2}, NewLevelsTime={3}, GoogleDevUrl={4}, AdLevelQuest={5}, AdLevelSpinWheel={6}, AdLevelLocalGift={7}, AdLevelMap={8}, AdLevelMenu={9}, AdLevelUnderground={10}]", MinGap, MinGapAdLocation, Adjust, NewLevelsTime, GoogleDevUrl, AdLevelQuest, AdLevelSpinWheel, AdLevelLocalGift, AdLevelMap, AdLevelMenu, AdLevelUnderground);
				}

				/// <summary>
				/// Defaults used whenever a Setting is created, including the one inside each new
				/// Config; settable values can be overwritten afterwards.
				/// </summary>
				public Setting()
				{
					MinGap = 60;
					Adjust = 1f;
					// DateTime.MinValue is earlier than any real time.
					NewLevelsTime = DateTime.MinValue;
					AdLevelUnderground = 20;
					GoogleDevUrl = "market://search?q=pub:SampleStudio";
					AdLevelQuest = 50;
					AdLevelSpinWheel = 50;
					AdLevelLocalGift = 50;
					AdLevelMap = 75;
					AdLevelMenu = 100;
				}
			}
		}

		/// <summary>
		/// Starts as an empty delegate so ConfigDownloaded can invoke it with no subscribers and no
		/// null check.
		/// </summary>
		public static System.Action ConfigUpdated = delegate {};

		private Config defaultConfig;

		// We never want this be null
		public Config config
		{
			get
			{
				// A fetched config always takes priority; the default below is built once and then
				// reused.
				if (DalmelixAPIUserDeviceManager.HasInstance && DalmelixAPIUserDeviceManager.Instance.lastFetchConfig != null)
					return DalmelixAPIUserDeviceManager.Instance.lastFetchConfig;

				if (defaultConfig == null)
				{
					defaultConfig = new Config();
					defaultConfig.InitializeDefaultConfig();
				}
				return defaultConfig;
			}
		}

		public void ConfigDownloaded(Config newConfig)
		{
			// A null config is ignored. newConfig itself is not stored here, so listeners read
			// config, which returns the manager's lastFetchConfig when that is set.
			if (newConfig != null) {
				if (newConfig.IsTester) {
					Debug.LogWarning("I am a tester");
				}
				ConfigUpdated();
			}
		}

		public const string ConfigColName = "Config";
	}
}
