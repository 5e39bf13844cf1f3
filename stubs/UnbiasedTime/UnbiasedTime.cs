// Stand-in for the Unbiased Time asset (customised copy): a session clock that changing the device clock does not move; trusted once UpdateTimeOffset has run.
// It runs with the engine's real-time clock (game time here, and the time the app spends in the background), so cooldowns pass during `wait`.
using System;
using UnityEngine;

public class UnbiasedTime
{
	static UnbiasedTime instance;
	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UnbiasedTime();
				instance.UpdateTimeOffset();
				UnityEngine.Host.Engine.Resetting -= Forget;
				UnityEngine.Host.Engine.Resetting += Forget;
			}
			return instance;
		}
	}

	// A new process starts a new session clock.
	static void Forget() { instance = null; }

	readonly double started = Time.unscaledNow;
	double updatedAt;
	DateTime baseUtc = DateTime.UtcNow;
	bool updated;

	// Takes the system clock as the trusted time now; from here on time runs on the engine's monotonic clock.
	public void UpdateTimeOffset()
	{
		baseUtc = DateTime.UtcNow;
		updatedAt = Time.unscaledNow;
		updated = true;
	}

	public DateTime UtcNow() => baseUtc.AddSeconds(Time.unscaledNow - updatedAt);
	public DateTime Now() => UtcNow().ToLocalTime();
	public bool IsNetworkTimeUpdated() => updated;
	public bool IsLocalTimeUpdated() => updated;
	public bool IsTimeout(int seconds) => Time.unscaledNow - started >= seconds;
}
