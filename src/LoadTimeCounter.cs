using Welrinor;
using UnityEngine;

/// <summary>
/// Logs the real time in seconds between StartTime and StopTime. If StartTime was never called,
/// start is 0 and the time since startup is logged; a start of 2.5 and a stop at 4.0 log 1.5.
/// </summary>
public class LoadTimeCounter : WelrinorSingletonSafe<LoadTimeCounter> {

	float start;
	#region Event Methods

	public void StartTime() {
		Debug.LogWarning("--Start----");
		start = Time.realtimeSinceStartup;
	}

	public void StopTime() {
		float diff = Time.realtimeSinceStartup - start;
		Debug.LogWarning("Time taken = " + diff);
	}

	#endregion
}
