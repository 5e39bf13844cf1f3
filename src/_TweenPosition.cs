/*
 * TweenPosition with the call its users make: the points, the direction and the duration in one
 * call, and two callbacks that both run, in order, when the last point is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves along points; see TweenPosition.
/// </summary>
public class _TweenPosition : TweenPosition
{
	/// <summary>
	/// Tweens through points (backwards if reverse) over duration, then calls onComplete and onDone.
	/// </summary>
	public void Tween(List<Vector3> points, bool reverse, float duration, Action onComplete, Action onDone = null)
	{
		// The first call stores the points; the second restarts the run in the wanted direction.
		Tween(points, duration);
		Tween(reverse, duration, () =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
			if (onDone != null)
			{
				onDone();
			}
		});
	}
}
