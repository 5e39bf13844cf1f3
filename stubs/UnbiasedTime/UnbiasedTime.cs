// Stand-in for the Unbiased Time asset (customised copy): a session clock that changing the device clock does not move; trusted once UpdateTimeOffset has run.
using System;
using System.Diagnostics;

public class UnbiasedTime
{
	static UnbiasedTime instance;
	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null) { instance = new UnbiasedTime(); instance.UpdateTimeOffset(); }
			return instance;
		}
	}

	readonly Stopwatch sinceStart = Stopwatch.StartNew(), sinceUpdate = new Stopwatch();
	DateTime baseUtc = DateTime.UtcNow;
	bool updated;

	// Takes the system clock as the trusted time now; from here on time runs on a monotonic clock.
	public void UpdateTimeOffset()
	{
		baseUtc = DateTime.UtcNow;
		sinceUpdate.Restart();
		updated = true;
	}

	public DateTime UtcNow() => baseUtc + sinceUpdate.Elapsed;
	public DateTime Now() => UtcNow().ToLocalTime();
	public bool IsNetworkTimeUpdated() => updated;
	public bool IsLocalTimeUpdated() => updated;
	public bool IsTimeout(int seconds) => sinceStart.Elapsed.TotalSeconds >= seconds;
}
