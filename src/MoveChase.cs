/*
 * Moves the object toward a target transform over a fixed span of unscaled time, following the
 * target if it moves, then calls an optional callback.
 */
using System.Collections;
using UnityEngine;
using System;

public class MoveChase : MonoBehaviour 
{
	public MoveChase()
	{

	}

	public void Chase(Transform dest, float totalTime, Action onComplete = null)
    {
		StartCoroutine (ChaseCor (dest, totalTime, onComplete));
	}

	private IEnumerator ChaseCor(Transform dest, float totalTime, Action onComplete = null)
    {
        float startTime = Time.unscaledTime;
        float lerpFactor = 0;
		while (lerpFactor < 1)
        {
            float prevTime = Time.unscaledTime;
			Vector2 prevPos = transform.position;
			yield return null;
            // Each frame closes the share of the remaining time that just passed. For example,
            // start 0 and total 1: a frame from 0.4 to 0.5 gives 0.1/0.5 = 0.2 of the gap. Once
            // time is up the factor is 1 and the object lands on the target.
            lerpFactor = Time.unscaledTime >= totalTime + startTime ? 1 : (Time.unscaledTime - prevTime) / (totalTime + startTime - Time.unscaledTime);
			transform.position = Vector2.Lerp (prevPos, dest.position, lerpFactor);
		}
        if (onComplete != null)
        {
            onComplete();
        }
    }	
}
