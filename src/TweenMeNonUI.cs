/*
 * Plays a show or close animation on a sprite or text mesh object, either fading its alpha or
 * growing its scale from a collapsed axis to one. Init reads the renderers and zeroes the times
 * when no effect is set. Show and Close each cancel running tweens on the object before starting
 * their own, so the last call wins. CloseDisable chains Close with deactivation once the tween
 * ends.
 */
using System;
using UnityEngine;
using Welrinor;

public class TweenMeNonUI: MonoBehaviour
{
	public enum ShowEffect
	{
		None,
		Scale0to1,
		Alpha,
	}
	public enum ScaleDimension
	{
		ALL,
		X,
		Y,
		Z,
	}
	
	public ShowEffect showEffect; 	
	public ScaleDimension scaleDimension; 	
    public bool showOnEnable;
    public float showDelay;
    /// <summary>
    /// When true, tweens use estimated real time, so they keep running while Time.timeScale is
    /// zero.
    /// </summary>
    public bool timeIndependent = true;
	public float showTime = 0.4f;
	public float closeTime = 0.3f;	
	public LeanTweenType enableTweenType = LeanTweenType.linear;
	public LeanTweenType disableTweenType = LeanTweenType.linear;
		
	float origX;
	Vector2 origLocalPos;
	Vector2 startingPos;

	bool isInited = false;
	SpriteRenderer mySprite;
	TextMesh myMesh;	

	void Awake()
	{
		if (!isInited)
		{
			Init();
		}
	}
	
	/// <summary>
	/// Runs once, either from Awake or lazily from Show or Close when they are called before Awake.
	/// </summary>
	protected virtual void Init()
	{
		isInited = true;

		mySprite = GetComponent<SpriteRenderer>();
		myMesh = GetComponent<TextMesh>();

		if (showEffect == ShowEffect.None)
		{
			showTime = 0;
			closeTime = 0;
		}
	}

    void OnEnable()
    {
        if (showOnEnable)
        {
            Show();
        }
    }

	/// <summary>
	/// Keeps the current RGB and replaces only alpha, on whichever of the two components is
	/// present.
	/// </summary>
	void SetMyAlpha(float alpha)
	{
		if (mySprite != null)
		{
			mySprite.color = new Color(mySprite.color.r, mySprite.color.g, mySprite.color.b, alpha);
		}				
		if (myMesh != null)
		{
			myMesh.color = new Color(myMesh.color.r, myMesh.color.g, myMesh.color.b, alpha);
		}
	}

	public void Show(Action onComplete = null)
	{
		// On a call before Awake, this initializes now and re-enters Show through WelrinorTween's
		// DelayFrame instead of tweening in this call.
		if (!isInited)
		{
			Init();
			WelrinorSingleton<WelrinorTween>.Instance.DelayFrame(() =>
			{
				Show(onComplete);
			});
			return;
		}

		gameObject.SetActive(true);
		LeanTween.cancel(gameObject);

		LTDescr tween = null;
		if (showEffect == ShowEffect.Alpha)
		{
			SetMyAlpha(0);
			tween = LeanTween.value(gameObject, SetMyAlpha, 0, 1, showTime).setDelay(showDelay);
		}
		else if (showEffect == ShowEffect.Scale0to1)
		{
			// Starts from the collapsed scale and grows to (1,1,1); for example, scaleDimension X
			// starts at (0,1,1), so only the width grows.
			gameObject.transform.localScale = GetScale();
			tween = LeanTween.scale(gameObject, Vector3.one, showTime).setDelay(showDelay);
		}

		if (tween != null)
		{
            tween.setUseEstimatedTime(timeIndependent);
			tween.setEase(enableTweenType);
			tween.setOnComplete(() => 	
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}
    }

	public void Close()
	{
		Close(null);
	}

	public void CloseDisable()
	{
		Close(()=>
		{
			if (this != null)
			{
				gameObject.SetActive(false);
			}
		});
	}
		
	public void Close(Action onClose)
	{
		if (this == null || gameObject == null)
		{
			return;
		}

		if (!isInited)
		{
			Init();
		}

		LeanTween.cancel(gameObject);

		LTDescr tween = null;			
		if (showEffect == ShowEffect.Alpha)
		{
			tween = LeanTween.value(gameObject, SetMyAlpha, 1, 0, closeTime);
		}
		else if (showEffect == ShowEffect.Scale0to1)
		{
			gameObject.transform.localScale = Vector3.one;
			tween = LeanTween.scale(gameObject, GetScale(), closeTime);
		}

		// ShowEffect.None creates no tween, so the callback runs at once and the object is left as
		// it is.
		if (tween == null)
		{
			if (onClose != null)
			{
				onClose();
			}
			return;
		}

        tween.setUseEstimatedTime(timeIndependent);
		tween.setEase(disableTweenType);
		tween.setOnComplete(()=>
		{
			if (onClose != null)
			{
				onClose();
			}
		});
	}

	/// <summary>
	/// Returns the collapsed scale for the chosen axis: ALL collapses every axis, and the others
	/// zero only their own.
	/// </summary>
	Vector3 GetScale()
	{
		switch (scaleDimension)
		{
			case ScaleDimension.ALL : 
				return Vector3.zero;
			case ScaleDimension.X : 
				return new Vector3(0, 1, 1);
			case ScaleDimension.Y : 
				return new Vector3(1, 0, 1);
			case ScaleDimension.Z : 
				return new Vector3(1, 1, 0);
			default:
				return Vector3.one;
		}

	}
}
