/*
 * Holds an integer range whose two ends both count as inside. Float bounds are rounded to the
 * nearest integer. A reversed range is only logged and is still stored as given.
 */
using UnityEngine;
using System;

namespace Welrinor
{
	public class Interval {
		public  int start;
		public int end;

		public Interval(int start, int end) {
			if (end < start) {
				WelrinorLog.Error("Invalid interval: ("+start+","+end+")");
			}
			this.start = start;
			this.end = end;
		}

		public Interval(float start, float end) : this (Mathf.RoundToInt(start), Mathf.RoundToInt(end)) {

		}

		public int Size() {
			return end - start;
		}

		public bool Contains(int val) {
			return this.start <= val && val <= this.end;
		}

		public int PickRandom() {
			
			// Unity's integer Range excludes its upper bound, so end + 1 lets end itself be
			// chosen; (2,4) yields 2, 3 or 4.
			return UnityEngine.Random.Range (start, end + 1);
		}

	}

}
