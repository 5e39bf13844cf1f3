/*
 * Types a localized string into the text one character at a time, holds it, erases it, then moves
 * to the next row id, looping. OnEnable blanks the text and schedules Set; Set tweens the visible
 * prefix up to full length and after 2.5 s calls Clear, which tweens it back to zero, advances the
 * index and calls Set again, until OnDisable cancels the GameObject's tweens.
 */
using Google2u;
using rowIds = Google2u.Localization.rowIds;
using UnityEngine;

public class AnimateG2UTexts : WelrinorText
{
	public bool startRandomIndex;
	public rowIds[] rowIds;
	private int selectedIndex;

	private void OnEnable()
	{
		this.Set(string.Empty);
		this.selectedIndex = 0;
		if (this.startRandomIndex)
		{
			this.selectedIndex = Random.Range(0, this.rowIds.Length);
		}
		LeanTween.delayedCall(base.gameObject, 0.25f, new System.Action(this.Set));
	}

	private void Clear()
	{
		// Unity's overloaded == reports a destroyed component as null, so a delayed call arriving
		// after destruction does nothing.
		if (this == null)
		{
			return;
		}
		this.TweenLength(this.Get(), 0, 0.5f, delegate
		{
			// Wraps after the last id, e.g. index 2 of 3 becomes 0.
			this.selectedIndex = (this.selectedIndex + 1) % this.rowIds.Length;
			this.Set();
		});
	}

	private void Set()
	{
		if (this == null)
		{
			return;
		}
		string value = TextStrings.Get(this.rowIds[Mathf.Clamp(this.selectedIndex, 0, this.rowIds.Length - 1)]);
		// Typing time grows with length but is capped: 12 characters take 0.5 + 1.2 = 1.7 s, and
		// 15 or more take 2 s.
		this.TweenLength(value, value.Length, 0.5f + Mathf.Min(1.5f, (float)value.Length / 10f), delegate
		{
			LeanTween.delayedCall(base.gameObject, 2.5f, new System.Action(this.Clear));
		});
	}

	private void TweenLength(string value, int to, float time, System.Action onComplete)
	{
		int length = this.Get().Length;
		LeanTween.value(base.gameObject, delegate(float len)
        {
            if (this == null)
            {
                return;
            }
		    int num2 = (int)len;
		    if (num2 > 0)
		    {
			    if (num2 <= value.Length)
			    {
				    this.Set(value.Substring(0, num2));
			    }
		    }
		    else
		    {
			    this.Set(string.Empty);
		    }
		}, (float)length, (float)to, time).setOnComplete(delegate
        {
            if (this == null)
            {
                return;
            }
            onComplete();
        });
	}

	private void OnDisable()
	{
		LeanTween.cancel(base.gameObject);
	}
}
