/*
 * Adds animator triggers and a help arrow to a button. Start picks animator-driven transitions or
 * plain color tint from the user's animation setting; with the animator off, every trigger call is
 * skipped. ShowHelp creates the arrow once and afterwards only reactivates it. HideHelp
 * deactivates the arrow and returns the button to its normal state.
 */
using UnityEngine;
using Welrinor;

[RequireComponent(typeof(Animator), typeof(UnityEngine.UI.Button))]
public class WelrinorButtonAnimated : WelrinorButtonInteractable {
	public enum Mode
	{
		UP,
		DOWN,
		NONE,
	}

	public Mode mode;

	public GameObject arrowPrefab;

	public RuntimeAnimatorController buttonController;	

    public bool IsHappyOnEnable;

	Animator anim;
	GameObject helpArrow;

	void Awake()
	{
		base.Awake ();

		anim = GetComponent<Animator>();	
	}

	void Start()
	{		
		if (WelrinorSingleton<WelrinorSetting>.Instance.userSetting.animationOn)
		{
			anim.enabled = true;
			button.transition = UnityEngine.UI.Selectable.Transition.Animation;
		}
		else
		{
			button.transition = UnityEngine.UI.Selectable.Transition.ColorTint;
			anim.enabled = false;
		}
	}

	public void ShowHelp(bool anim = true)
	{		
		// The parameter shadows the field, so the Animator is reached through this.anim.
		if (anim && this.anim.isActiveAndEnabled)
		{
			this.anim.SetTrigger("Help");	
		}

		// The arrow is created once and reused; with Mode.NONE none is ever created, so ShowHelp
		// only fires the trigger.
		if (helpArrow == null && mode != Mode.NONE)
		{			
			helpArrow = GameObject.Instantiate(arrowPrefab);
			helpArrow.transform.SetParent(transform, false);
			RectTransform rt = helpArrow.GetComponent<RectTransform>();
			// With a top-center pivot, UP hangs the arrow below the button's bottom edge. DOWN
			// turns it 180 degrees about that pivot and anchors it to the top edge, so it sits
			// above the button.
			rt.pivot = new Vector2(0.5f, 1);
			if (mode == Mode.UP)
			{
				rt.anchorMin = new Vector2(0.5f, 0f);
				rt.anchorMax = new Vector2(0.5f, 0f);
			}
			else if (mode == Mode.DOWN)
			{				
				rt.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
				rt.anchorMin = new Vector2(0.5f, 1f);
				rt.anchorMax = new Vector2(0.5f, 1f);
			}
		}
				
		if (helpArrow != null)
		{
			helpArrow.SetActive(true);
		}			
	}

    void OnEnable()
    {
        base.OnEnable();

        if (IsHappyOnEnable)
        {
            ShowHappy();
        }
    }

    public void ShowHappy()
    {
        if (anim && anim.isActiveAndEnabled)
        {
            anim.SetTrigger("Happy");
        }
    
    }

	public void HideHelp()
	{
        if (anim && anim.isActiveAndEnabled)
		{
			anim.SetTrigger("Normal");	
		}

		if (helpArrow != null)
		{
			helpArrow.SetActive(false);
		}		
	}
}
