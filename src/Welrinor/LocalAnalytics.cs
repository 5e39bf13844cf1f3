/*
 * Keeps per-install usage counters (sessions, unique days, play minutes, level plays, tier value,
 * purchase date) in a Data object stored as JSON in ObscuredPrefs, with session timestamps in
 * WelrinorPlayerPrefs. Initialize loads or creates the data, counts a new calendar day and stamps
 * the session start; LocalData runs Initialize lazily on first access. OnApplicationPause records
 * background time and decides whether a resume continues the previous session. The Save override
 * adds minutes since the last resume to the total and counts a session unless it was continued.
 * RetrievedFromCloud folds an older cloud copy into the local data.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;

namespace Welrinor {
	public class LocalAnalytics : WelrinorSingleton<LocalAnalytics> {
		#region PlayPrefs Data

		public class Data {
			public Data() {
				NumUniqueDays           = 0;
				SessionCount            = 0;
				TotalPlayTimeMin        = 0;
				TierValue               = 0;
				NumTimesLevelPlayed     = 0;
				// The config version comes from the downloader only when that singleton exists;
				// otherwise it is 0.
				LevelsConfigVersion     = WelrinorSingleton<LevelsConfigDownloader>.HasInstance ? WelrinorSingleton<LevelsConfigDownloader>.Instance.levelConfigVersion : 0;
				NumCustomEvents         = 0;
				InstallationDate        = UnbiasedTime.Instance.UtcNow();
				// MinValue means no recorded purchase; in a merge any later cloud date replaces
				// it.
				LastPurchasedDate       = DateTime.MinValue;
			}
			public long NumUniqueDays { get; set; }

			public long SessionCount { get; set; }

			public double TotalPlayTimeMin { get; set; }

			public long TierValue { get; set; }

			public DateTime InstallationDate { get; set; }

			public long MaxLevelPlayed { get; set; }

			public long NumTimesLevelPlayed { get; set; }

			public int LevelsConfigVersion{ get; set; }

			public long NumCustomEvents { get; set; }

			public DateTime LastPurchasedDate { get; set; }

			public string ToJson( Formatting format = Formatting.None ) {
				return WelrinorJsonConvert.SerializeObjectIgnoreNull( this, format, string.Empty );
			}
		}
		#endregion

		private Data data;

		/// <summary>
		/// Unlike LocalData, this does not trigger initialization.
		/// </summary>
		public static bool HasData { get { return HasInstance && Instance.data != null; } }
		public Data LocalData { get { if( data == null ) Initialize(); return data; } }
		public bool                 IsContinuedSession;

		private const float CONTINUED_SESSION_SEC = 200f; //DURATION OF THE SESSION TO BE CONSIDERED CONTINUED BEFORE SET ENDED

		private const string PP_KEY_DATA              = "LocalAnalytics.Data";
		private const string kLastSessionStart      = "LocalAnalytics.LastSessionStart";
		private const string kLastSessionEnd        = "LocalAnalytics.LastSessionEnd";
		private const string kFirstSessionTime      = "LocalAnalytics.FirstSession";

		/// <summary>
		/// Reset on every resume, so it measures time since the last return from background.
		/// </summary>
		private float                  startTime;
		/// <summary>
		/// Fixed at Initialize and used for total session length.
		/// </summary>
		private float                  origStartTime;
		/// <summary>
		/// Realtime start, shifted forward by each background gap so realtime session length
		/// excludes background time.
		/// </summary>
		private float                  origStartTimeExcludingBgTime;
		private DateTime               lastSessionTimeStart;
		private DateTime               lastSessionTimeClose;

		private DateTime GetNowTime() {
			return DateTime.UtcNow;
		}

		#region public methods for updating data

		public void ReportLevelPlay( int level ) {
			LocalData.NumTimesLevelPlayed++;
			// MaxLevelPlayed only rises, but ValidateLevel maps out-of-range levels to 0, so
			// reporting level 7000 sets it to 0.
			if( level > LocalData.MaxLevelPlayed ) {
				LocalData.MaxLevelPlayed = ValidateLevel( level );
			}
		}

		public void RetrievedFromCloud( Data cloud ) {
			// The merge runs only when the cloud install date is earlier than the local one:
			// counters are summed, install date taken from the cloud, max level is the larger
			// validated value and purchase date the later one; a cloud copy with a later or equal
			// date is ignored.
			if( cloud != null && cloud.InstallationDate != DateTime.MinValue ) {
				if( cloud.InstallationDate != default( DateTime ) && cloud.InstallationDate < LocalData.InstallationDate ) {
					WelrinorLog.Warn( "Merging local analytics data : " + cloud.InstallationDate );
					// cloud is already synced data when a non-purchased user moves from one device to another, taking old sync data - so -> self + cloud
					LocalData.NumUniqueDays      += cloud.NumUniqueDays;
					LocalData.SessionCount       += cloud.SessionCount;
					LocalData.TotalPlayTimeMin   += cloud.TotalPlayTimeMin;
					LocalData.TierValue          += cloud.TierValue;
					LocalData.InstallationDate    = cloud.InstallationDate;
					LocalData.MaxLevelPlayed      = Math.Max( ValidateLevel( LocalData.MaxLevelPlayed ), ValidateLevel( cloud.MaxLevelPlayed ) );
					LocalData.NumTimesLevelPlayed += cloud.NumTimesLevelPlayed;
					LocalData.NumCustomEvents     += cloud.NumCustomEvents;
					LocalData.LastPurchasedDate    = cloud.LastPurchasedDate > LocalData.LastPurchasedDate ? cloud.LastPurchasedDate : LocalData.LastPurchasedDate;
				}
			}
		}
		#endregion

		public void Initialize() {
			//set for this session
			startTime                    = Time.time;
			origStartTime                = Time.time;
			origStartTimeExcludingBgTime = Time.realtimeSinceStartup;

			if( ObscuredPrefs.HasKey( PP_KEY_DATA ) ) {
				// Stored levels are revalidated on load so out-of-range values become 0.
				data                 = WelrinorJsonConvert.DeserializeObject<Data>( ObscuredPrefs.GetString( PP_KEY_DATA ), null );
				data.MaxLevelPlayed  = ValidateLevel( data.MaxLevelPlayed );
			} else {
				data = new Data();
				// First session time is written only when no saved data exists.
				WelrinorPlayerPrefs.SetDate( kFirstSessionTime, GetNowTime() );
			}

			WelrinorLog.Info( "LocalAnalytics.Data InstallationDate = " + LocalData.InstallationDate );
			// STATISTICS INFO
			lastSessionTimeStart         = WelrinorPlayerPrefs.GetDate( kLastSessionStart, DateTime.MinValue );
			// Without a saved close time, the last start time is used.
			lastSessionTimeClose  = WelrinorPlayerPrefs.GetDate( kLastSessionEnd  , lastSessionTimeStart );
			//check if this is different day than last session
			if( lastSessionTimeStart.DayOfYear != GetNowTime().DayOfYear || lastSessionTimeStart.Year != GetNowTime().Year )
				LocalData.NumUniqueDays++;
			WelrinorPlayerPrefs.SetDate( kLastSessionStart, GetNowTime() );
			IsContinuedSession = false;
		}
		private float exitTime = 0;
		private void OnApplicationPause(bool pauseStatus) {
			base.OnApplicationPause(pauseStatus);
			if (pauseStatus) {
				exitTime = Time.realtimeSinceStartup;
			}
			else {
				startTime = Time.time;
				if (exitTime > 0) {
					// Example: paused at realtime 100 s and resumed at 160 s shifts the realtime
					// start by 60 s.
					origStartTimeExcludingBgTime += (Time.realtimeSinceStartup - exitTime);
				}
				// A resume within 200 seconds of the last saved session end counts as the same
				// session, so the next Save does not increment SessionCount.
				IsContinuedSession = GetNowTime().Subtract( WelrinorPlayerPrefs.GetDate( kLastSessionEnd, DateTime.MinValue ) ).TotalSeconds < CONTINUED_SESSION_SEC;
			}
		}

		protected override void Save() {
			if( LocalData == null ) return;
			// Minutes since the last resume, not since Initialize.
			var sessionTimeMin          = ( Time.time - startTime ) / 60f;
			if( !IsContinuedSession ) LocalData.SessionCount++;
			LocalData.TotalPlayTimeMin += sessionTimeMin;

			WelrinorPlayerPrefs.SetDate( kLastSessionEnd, GetNowTime() );
			ObscuredPrefs.SetString( PP_KEY_DATA , LocalData.ToJson() );
			WelrinorLog.Dbg( " Local Analytics successfully save prefabs" );
		}

		private long ValidateLevel( long level ) {
			// Accepts levels 1 to 6000; anything else becomes 0.
			return level > 0 && level <= 6000 ? level : 0;
		}

		#region  getters
		public bool IsFirstSession() {
			return LocalData.SessionCount == 0;
		}

		public bool IsNewFreshUser( float maxTime = 100f ) {
			// True only within maxTime seconds of the first session; with no stored first session
			// the MinValue default makes this false.
			return GetNowTime().Subtract( WelrinorPlayerPrefs.GetDate( kFirstSessionTime, DateTime.MinValue ) ).TotalSeconds < maxTime;
		}

		public TimeSpan GetTimeSinceLastSession() {
			return GetNowTime().Subtract( lastSessionTimeStart );
		}
		public DateTime GetLastSessionCloseTime() {
			return lastSessionTimeClose;
		}

		public DateTime GetFirstSessionTime() {
			return WelrinorPlayerPrefs.GetDate( kFirstSessionTime, DateTime.MinValue );
		}

		public long GetNumTimesLevelPlayed() {
			return LocalData.NumTimesLevelPlayed;
		}

		public long GetNumCustomEvents() {
			return LocalData.NumCustomEvents;
		}

		public long GetAppSessionCount() {
			return LocalData.SessionCount;
		}

		public double GetTotalTimePlayed() {
			return LocalData.TotalPlayTimeMin;
		}

		public double GetTotalDaysPlayed() {
			return LocalData.NumUniqueDays;
		}

		public float GetAverageSessionTime() {
			// Average minutes per session; zero sessions return 0 instead of dividing.
			return GetAppSessionCount() == 0 ? 0f : ( float )( GetTotalTimePlayed() / GetAppSessionCount() );
		}

		public long GetDollarsInAppPurchase() {
			return LocalData.TierValue;
		}

		public float GetSessionPlayTimeFromLastResumeInSeconds() {
			return Time.time - startTime;
		}

		public float GetSessionPlayTimeInSeconds() {
			return Time.time - origStartTime;
		}

		public float GetSessionPlayTimeInRealtimeSeconds() {
			return Time.realtimeSinceStartup - origStartTimeExcludingBgTime;
		}
		#endregion
	}
}
