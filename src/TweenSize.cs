/*
 * Animates the width or height of a RectTransform between the start and final sizes, with a spring
 * ease when showing and a linear one when hiding. Awake sets the start size. With tweenOnEnable,
 * enabling animates the element open, and disabling snaps it back to start so the next enable
 * grows from the closed size. Show and Hide return the tween time, or 0 when not animated, so
 * callers can wait for it.
 */
using Welrinor;
using System;
using UnityEngine;

public class TweenSize : MonoBehaviour
{
	public enum ToTween
	{
		Width,
		Height,
	}

	/// <summary>
	/// 무작정 0으로 width, height 를 조절하면 collider 가 계산되지 않는 경우가 있어서 사용. Size가 적어도 1이 되어야 정상 반응한다.
	/// 전체가 사라지는것 보다, tweenMe 에서 Scale0to1 사용하는게 더 깔끔할거같음
	/// </summary>
	public int final;
	public int start;		
	public float time;
	public ToTween toTween;
	public bool tweenOnEnable;//비활성화 -> 활성화 순간에 tweening

	RectTransform rt;

	public void Awake()
	{
		rt = GetComponent<RectTransform>();
		// Begins closed, so the element sits at its start size before any Show.
		SetVal(start);
	} 

	void OnEnable()
	{
		if (tweenOnEnable)
		{
			Show(true);
		}
	}

	void OnDisable()
	{
		if (tweenOnEnable)
		{
			Hide(false);
		}
	}

	public void Initialize()
	{
		//Editor 에서 쓰이느라 내용만 Awake로만 넘김
		Awake();						
	}

	public void ShowAnimated()
	{
		Show(true, null);
	}

	public void HideAnimated()
	{
		Hide(true, null);
	}

	/// <summary>
	/// Any size other than start counts as visible, even mid-tween; for example, with start 0 a
	/// width of 0 reads false and a width of 120 reads true.
	/// </summary>
	public bool IsVisible()
	{
		//Hide(false, null); 이후 Show(true, null); 했을때 값이 동일하면 false로 리턴된다. 다만 5개 11개 사이드바 <= 같은 경우 자주 쓰이는 경우라 덜 움직이는쪽이 어색한건 없음.
		if (this != null)
		{
			if (toTween == ToTween.Width)
			{
				return rt.sizeDelta.x != start;
			}
			else if (toTween == ToTween.Height)
			{
				return rt.sizeDelta.y != start;
			}
		}
        
		return false;
	}

	void SetVal(float val)
	{
		if (this != null)
		{
			if (toTween == ToTween.Width)
			{
				rt.sizeDelta = new Vector2(val, rt.sizeDelta.y);
			}
			else if (toTween == ToTween.Height)
			{
				rt.sizeDelta = new Vector2(rt.sizeDelta.x, val);
			}
		}
	}

	public float Show(bool animate = false, Action onComplete = null)
	{
		// Cancelling first stops an unfinished Show or Hide from fighting this one.
		LeanTween.cancel(gameObject);

		// Show can run before Awake, so the RectTransform is fetched here when it is missing.
		if (rt == null) //WARN 안먹히는 현상발견. AWAKE안됨 VerticalLayout 같이 쓰여서 그런거같음
		{
			Awake();
		}

		if (animate)
		{
			LeanTween.value(gameObject, (float val) => 
			{//onUpdateval callback
				SetVal(val);
			}, start, final, time).setUseEstimatedTime(true).setEase(LeanTweenType.easeSpring).setOnComplete(() =>
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});

			return time;
		}
		else
		{
			SetVal(final);
			if (onComplete != null)
			{
				onComplete();
			}
		}

		return 0;
	}

	public float Hide(bool animate = false, Action onComplete = null)
	{
		LeanTween.cancel(gameObject);

		if (rt == null)
		{
			Awake();
		}

		if (animate)
		{
			LeanTween.value(gameObject, (float val) => 
			{
				SetVal(val);
			}, final, start, time).setUseEstimatedTime(true).setEase(LeanTweenType.linear).setOnComplete(() =>
			{
				if (onComplete != null)
				{
					onComplete();
				}
			}); 

			return time;
		}
		else
		{
			SetVal(start);
			if (onComplete != null)
			{
				onComplete();
			}
		}

		return 0;
	}
}
