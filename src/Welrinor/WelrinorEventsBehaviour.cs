/*
 * Base MonoBehaviour that runs subclass AddEvents and RemoveEvents hooks in strict alternation:
 * the eventsAdded flag makes repeated Start, resume or EnsureAdd calls subscribe once, and pause,
 * destroy or quit unsubscribe once.
 */
using System;
using UnityEngine;

namespace Welrinor {

	public class WelrinorEventsBehaviour : MonoBehaviour {
		private bool eventsAdded;

		protected virtual void RemoveEvents() {
		}

		protected virtual void AddEvents() {
		}

		protected void Start() {
			AddEventsInternal();
		}
		protected void EnsureAdd() {
			AddEventsInternal();
		}

		protected void OnDestroy() {
			RemoveEventsInternal();
		}

		protected void OnApplicationPause( Boolean paused ) {
			if( paused )
				RemoveEventsInternal();
			else
				AddEventsInternal();
		}

		protected void OnApplicationQuit() {
			RemoveEventsInternal();
		}


		private void AddEventsInternal() {
			if( !eventsAdded ) {
				eventsAdded = true;
				AddEvents();
			}
		}

		private void RemoveEventsInternal() {
			if( eventsAdded ) {
				eventsAdded = false;
				RemoveEvents();
			}
		}


	}
}
