// Stand-in for DeviceOrientationMonitor (asset of unknown owner): reads the orientation from the screen's shape each frame and reports changes.
using System;
using UnityEngine;

public class DeviceOrientationMonitor : MonoBehaviour
{
	public enum Orientation { Unknown, Portrait, Landscape }
	public Orientation orientation = Orientation.Unknown;
	public event Action OrientationChanged;

	void Update()
	{
		var now = Screen.width <= 0 || Screen.height <= 0 ? Orientation.Unknown : Screen.height >= Screen.width ? Orientation.Portrait : Orientation.Landscape;
		if (now == orientation) return;
		orientation = now;
		OrientationChanged?.Invoke();
	}
}
