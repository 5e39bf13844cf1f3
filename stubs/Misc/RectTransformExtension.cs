// Stand-in for a RectTransform.IsVisibleFrom extension (asset of unknown owner): true when a corner of the rect lies on the screen as seen by the camera.
using UnityEngine;

public static class RectTransformExtension
{
	public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
	{
		var screen = new Rect(0f, 0f, Screen.width, Screen.height);
		var corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		foreach (var c in corners)
			if (screen.Contains(camera != null ? camera.WorldToScreenPoint(c) : c)) return true;
		return false;
	}
}
