/*
 * Routes the Escape key to the most recently added IEscape handler, at most once per 0.6 realtime
 * seconds. The gap restarts on enable, resume, each accepted press and Enable. Disable stops
 * handling until Enable runs, which Invoke schedules after 10 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor {
	public class WelrinorEscape : WelrinorSingleton<WelrinorEscape> {
		private List<IEscape> escapeList = new List<IEscape>( DEFAULT_CAPACITY );
		private const      int    DEFAULT_CAPACITY = 10;
		private const      float  MAX_DISABLE_TIME = 10;
		private const      float  minEscapeGap     = 0.6f;
		private volatile   float  blockTillTime;
		private            bool   isEnabled        = true;

		public void Add( IEscape obj ) {
			escapeList.Add( obj );
		}

		public void Remove( IEscape obj ) {
			escapeList.Remove( obj );
		}

		public void Disable() {
			isEnabled = false;
			Invoke( "Enable", MAX_DISABLE_TIME );
		}

		public void Enable() {
			CancelInvoke( "Enable" );
			isEnabled = true;
			RegisterEscape();
		}

		private void Update() {
			if( isEnabled && escapeList.Count > 0 && IsEscape() )
				escapeList[escapeList.Count - 1].Escaped();
		}

		private void OnEnable() {
			RegisterEscape();
		}

		private void OnApplicationPause( bool value ) {
			base.OnApplicationPause( value );
			RegisterEscape();
		}

		public bool IsEscape() {
			// GetKey reports a held key, so holding Escape fires again every 0.6 seconds.
			if( Input.GetKey( KeyCode.Escape ) && Time.realtimeSinceStartup > blockTillTime ) {
				RegisterEscape();
				return true;
			}

			return false;
		}

		public void RegisterEscape() {
			blockTillTime = Time.realtimeSinceStartup + minEscapeGap;
		}


	}

}
