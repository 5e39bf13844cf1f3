/*
 * Owns Time.timeScale for the game's pauses and speed-up. StopTime and StartTime nest, so time
 * runs again only when every StopTime has its StartTime. SetAnimationSpeed sets the speed used
 * while time runs (the double-tap speed-up, when IstimeScalingEnable allows it).
 */
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor time scaler.
	/// </summary>
	public class TimeScalor : WelrinorSingleton<TimeScalor>
	{
		private int stopCount;
		private float speed = 1f;

		/// <summary>
		/// Whether the double-tap speed-up may change the speed.
		/// </summary>
		public bool IstimeScalingEnable { get; set; }

		/// <summary>
		/// Stops game time until the matching StartTime.
		/// </summary>
		public void StopTime()
		{
			stopCount++;
			Time.timeScale = 0f;
		}

		/// <summary>
		/// Undoes one StopTime; time runs again after the last one.
		/// </summary>
		public void StartTime()
		{
			stopCount = Mathf.Max(0, stopCount - 1);
			if (stopCount == 0)
			{
				Time.timeScale = speed;
			}
		}

		/// <summary>
		/// Sets the speed of game time; it applies at once unless time is stopped.
		/// </summary>
		public void SetAnimationSpeed(float value)
		{
			speed = value;
			if (stopCount == 0)
			{
				Time.timeScale = speed;
			}
		}
	}
}
