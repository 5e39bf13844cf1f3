/*
 * Converts between DateTime and Unix milliseconds and chooses between Unity's scaled and unscaled
 * clocks. Both conversions use the UTC epoch, so FromUnixTime returns a UTC DateTime and
 * ToUnixTime converts its input to UTC first.
 */
using System;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor time.
	/// </summary>
	public class WelrinorTime
	{
		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="timeScaleIndependent">If set to <c>true</c> time scale independent.</param>
		public static float getTime(bool timeScaleIndependent = false)
		{
			// realtimeSinceStartup keeps counting while timeScale is 0; Time.time does not.
			return timeScaleIndependent ? Time.realtimeSinceStartup : Time.time;
		}
		/// <summary>
		/// Froms the unix time.
		/// </summary>
		/// <returns>The unix time.</returns>
		/// <param name="unixMs">Unix ms.</param>
		public static DateTime FromUnixTime(double unixMs)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(unixMs);
		}
		/// <summary>
		/// Toes the unix time.
		/// </summary>
		/// <returns>The unix time.</returns>
		/// <param name="date">Date.</param>
		public static double ToUnixTime(DateTime date)
		{
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			// Convert.ToInt64 rounds to a whole millisecond before the value is returned as a
			// double; ToUniversalTime treats a DateTime of Unspecified kind as local.
			return Convert.ToInt64((date.ToUniversalTime() - epoch).TotalMilliseconds);
		}
	}
}
