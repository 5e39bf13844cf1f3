/*
 * Tracks named recurring timers: each EventInfo holds a period in seconds (lifeTime) and its next
 * fire time on UnbiasedTime's UTC clock. Initialize must run first to load the dictionary from
 * JSON in ObscuredPrefs; the Save override writes it back after the base save. Register methods
 * add only absent names, so a loaded schedule survives re-registration; Reset methods move nextHit
 * one period past now or to a given time. IsReady, GetReadyCount and GetTimeRemaining compare
 * nextHit with the current time.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

namespace Welrinor {
	public class EventInfo {
		/// <summary>
		/// Json.NET uses this constructor when loading saved events; on a new registration the
		/// first fire is initialTime seconds from now.
		/// </summary>
		[JsonConstructor]
		public EventInfo(float initialTime,float lifeTime){
			this.lifeTime = lifeTime;
			nextHit = GetNow().AddSeconds(initialTime);
		}

		public EventInfo(float lifeTime, DateTime nextHit){
			this.lifeTime = lifeTime;
			this.nextHit = nextHit;
		}

		public float    lifeTime { get; set;}
		public DateTime nextHit  { get; set; }
		private DateTime GetNow() { return UnbiasedTime.Instance.UtcNow(); }
	}

	//Registers async events (events that should fire often with  some delay  e.g. collecting money)

	public class WelrinorEventManager : WelrinorSingleton<WelrinorEventManager>
	{
		const string PP_KEY = "PPKey";

		Dictionary<string, EventInfo> eventDict = new Dictionary<string, EventInfo>();


		public void Initialize() {
			ReadLocal();
		}

		public void RegisterEventHours( string eventName, float initialTimeInHours, float timeInHours ) {
			RegisterEvent( eventName, 3600f*initialTimeInHours, 3600f*timeInHours );
		}

		public void RegisterEvent( string eventName, float initialTimeInSeconds, float timeInSeconds ) {
			// An existing name keeps its current schedule and this call does nothing.
			if (!eventDict.ContainsKey(eventName))
				eventDict.Add(eventName, new EventInfo(initialTimeInSeconds, timeInSeconds));
		}

		public void RegisterEventDateTime( string eventName, float lifeTime, DateTime nextHit ) {
			if (!eventDict.ContainsKey(eventName))
				eventDict.Add(eventName, new EventInfo(lifeTime, nextHit));
		}

		public bool IsReady( string eventName, bool defaultVal = false ) {
			if( Validate( eventName ) ) {
				return eventDict[eventName].nextHit <= GetNow();
			} else {
				return defaultVal;
			}
		}

		/// <summary>
		/// Counts elapsed periods as 1 plus whole periods since nextHit; with lifeTime 60 and
		/// nextHit 150 s ago, 1 + 2 = 3. Unregistered or not-ready events give 0.
		/// </summary>
		public int GetReadyCount( string eventName, int defaultVal = 0 ) {
			if(IsReady(eventName,false))
			{
				var delta = GetNow().Subtract( eventDict[eventName].nextHit );
				var d = delta.TotalSeconds/eventDict[eventName].lifeTime;
				return 1 + (int)d;
			}
			return 0;
		}

		public void ResetEvent( string eventName ) {
			// The next hit is one period from now, not from the previous nextHit.
			if( Validate( eventName ) ) eventDict[eventName].nextHit = GetNow().AddSeconds( eventDict[eventName].lifeTime );
			else WelrinorLog.Error( "Please register event first: " + eventName );
		}

		public void ResetEventTo( string eventName, float lifeTime, DateTime nextHit ) {
			if( Validate( eventName ) ) {
				eventDict[eventName].nextHit  = nextHit;
				eventDict[eventName].lifeTime = lifeTime;
			} else {
				RegisterEventDateTime( eventName, lifeTime, nextHit );
			}
		}

		public void NowEvent( string eventName ) {
			if( Validate( eventName ) ) eventDict[eventName].nextHit = GetNow();
			else WelrinorLog.Info( "Please register event first: " + eventName );
		}

		public void ResetRegisterEventHours( string eventName, float lifeTimeHours ) {
			ResetRegisterEvent( eventName, 3600f*lifeTimeHours );
		}

		public void ResetRegisterEvent( string eventName, float lifeTimeSeconds ) {
			// A new event gets its period as the initial delay, then the reset sets nextHit one
			// period from now either way.
			if( !Validate( eventName ) )
				RegisterEvent( eventName,lifeTimeSeconds, lifeTimeSeconds );
			ResetEvent( eventName );
		}

		public TimeSpan GetTimeRemaining( string eventName ) {
			if( Validate( eventName ) ) {
				var tr = eventDict[eventName].nextHit.Subtract( GetNow() );
				// Remaining time longer than one period is cut back by resetting; with lifeTime
				// 3600 and 5000 s remaining, the recursive call returns about 3600 s.
				if( tr.TotalSeconds > eventDict[eventName].lifeTime ) {
					ResetEvent( eventName );
					return GetTimeRemaining( eventName );
				}

				return tr;
			}

			WelrinorLog.Info( "Please register event first: " + eventName );
			return new TimeSpan( 0 );
		}

		private bool Validate( string eventName ) {
			return eventDict.ContainsKey( eventName );
		}

		private DateTime GetNow() { return UnbiasedTime.Instance.UtcNow(); }

		private void SaveLocal() {
			ObscuredPrefs.SetString( PP_KEY, JsonConvert.SerializeObject(eventDict) );
		}
		private void ReadLocal() {
			// With no saved key an empty dictionary is stored first, so the read below always
			// finds a value.
			if( !ObscuredPrefs.HasKey( PP_KEY ) ) {
				eventDict = new Dictionary<string, EventInfo>();
				SaveLocal();
			}
			eventDict = JsonConvert.DeserializeObject<Dictionary<string, EventInfo>>( ObscuredPrefs.GetString(PP_KEY) );
		}

		protected override void Save() {
			base.Save();
			SaveLocal();
		}
	}

}
