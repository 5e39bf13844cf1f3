/*
 * A popup plane: Show opens it with its TweenMe effect, and Close plays the close effect and then
 * deactivates the plane before calling back, so a callback may open it again. CloseWithoutDisable
 * plays the close effect and leaves the plane active, ready for the next Show. As a pop-up it
 * reports its opening and closing to the FrostOverlay, which stands behind it while it is open.
 */
using System;
using Welrinor;

/// <summary>
/// Tweens a popup plane in and out.
/// </summary>
public class PlaneTweener : TweenMe
{
	public new void Show(Action onComplete = null)
	{
		base.Show(onComplete);
		WelrinorSingleton<FrostOverlay>.Instance.ReportOpen(transform);
	}

	public new void Close()
	{
		Close(null);
	}

	/// <summary>
	/// Closes and deactivates the plane, then calls onClose.
	/// </summary>
	public new void Close(Action onClose)
	{
		ReportClose();
		base.Close(() =>
		{
			if (this != null)
			{
				gameObject.SetActive(false);
			}
			if (onClose != null)
			{
				onClose();
			}
		});
	}

	/// <summary>
	/// Plays the close effect but keeps the plane active.
	/// </summary>
	public void CloseWithoutDisable()
	{
		ReportClose();
		base.Close(null);
	}

	void ReportClose()
	{
		if (WelrinorSingleton<FrostOverlay>.HasInstance)
		{
			WelrinorSingleton<FrostOverlay>.Instance.ReportClose(transform);
		}
	}
}
