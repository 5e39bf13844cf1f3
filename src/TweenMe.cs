/*
 * The UI twin of TweenMeNonUI: shows and closes a panel with the same scale or alpha effect over
 * the same times, and calls the given callback when the tween ends. TweenMe.ShowEffect is the
 * inherited TweenMeNonUI.ShowEffect, so both name one enum. The alpha effect fades the panel's
 * CanvasGroup. Show and Close cancel only the panel's own tween, so other tweens on the object
 * (such as a ButtonEventBinder's delayed enable) keep running.
 */
using System;
using UnityEngine;

/// <summary>
/// Tweens a UI panel in and out.
/// </summary>
public class TweenMe : TweenMeNonUI
{
	int tweenId = -1;

	CanvasGroup Group
	{
		get
		{
			CanvasGroup group = GetComponent<CanvasGroup>();
			return group != null ? group : gameObject.AddComponent<CanvasGroup>();
		}
	}

	public new void Show(Action onComplete = null)
	{
		gameObject.SetActive(true);
		if (showEffect == ShowEffect.Alpha)
		{
			Group.alpha = 0f;
		}
		else if (showEffect == ShowEffect.Scale0to1)
		{
			transform.localScale = Collapsed();
		}
		Play(true, onComplete);
	}

	public new void Close()
	{
		Close(null);
	}

	public new void CloseDisable()
	{
		Close(() =>
		{
			if (this != null)
			{
				gameObject.SetActive(false);
			}
		});
	}

	public new void Close(Action onClose)
	{
		if (this == null)
		{
			return;
		}
		if (showEffect == ShowEffect.Scale0to1)
		{
			transform.localScale = Vector3.one;
		}
		Play(false, onClose);
	}

	/// <summary>
	/// Tweens the panel in (show) or out, then calls onEnd; without an effect onEnd runs at once.
	/// </summary>
	void Play(bool show, Action onEnd)
	{
		LeanTween.cancel(tweenId);
		LTDescr tween = null;
		if (showEffect == ShowEffect.Alpha)
		{
			tween = LeanTween.alphaCanvas(Group, show ? 1f : 0f, show ? showTime : closeTime);
		}
		else if (showEffect == ShowEffect.Scale0to1)
		{
			tween = LeanTween.scale(gameObject, show ? Vector3.one : Collapsed(), show ? showTime : closeTime);
		}
		if (tween == null)
		{
			if (onEnd != null)
			{
				onEnd();
			}
			return;
		}
		tweenId = tween.setDelay(show ? showDelay : 0f).setUseEstimatedTime(timeIndependent).setEase(show ? enableTweenType : disableTweenType).setOnComplete(() =>
		{
			if (onEnd != null)
			{
				onEnd();
			}
		}).id;
	}

	/// <summary>
	/// The scale the panel grows from: zero on the chosen axis (all axes for ALL).
	/// </summary>
	Vector3 Collapsed()
	{
		switch (scaleDimension)
		{
			case ScaleDimension.X:
				return new Vector3(0, 1, 1);
			case ScaleDimension.Y:
				return new Vector3(1, 0, 1);
			case ScaleDimension.Z:
				return new Vector3(1, 1, 0);
			default:
				return Vector3.zero;
		}
	}
}
