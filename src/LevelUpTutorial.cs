/*
 * Two-step tutorial for the free level-up. Start shows the button hint. OnTutorialClick switches
 * to the "free level-up" step and popup. OnFreeClick turns level-up on, closes the tutorial and
 * calls the callback that GetLevelUpData stored.
 */
using UnityEngine;
using Welrinor;
using System;
using UnityEngine.UI;

public class LevelUpTutorial : MonoBehaviour
{
	[SerializeField] private GameObject LevelUpBtnTutorial;
	[SerializeField] private GameObject PressFreeLevelUpTutorial;
	[SerializeField] private GameObject LevelUpPopUp;
	[SerializeField] private Animator LevelUpAnim;
	[SerializeField] private Image PopUpIcon;
	private Action OnExit;
	
	private PlaneTweener thisTweener;
	
	#region Event Methods
	
	void Start()
	{
		thisTweener = GetComponent<PlaneTweener>();
		LevelUpBtnTutorial.SetActive(true);
		LevelUpAnim.SetTrigger("LevelUp");
	}
	
	
	#endregion
	
	#region General
	
	/// <summary>
	/// Relies on Start having run, since thisTweener is assigned there.
	/// </summary>
	public void OnFreeClick()
	{
		UnlockManager.Instance.SetLevelUpStatus(true);
		PressFreeLevelUpTutorial.SetActive(false);
		LevelSelectController.UsingLevelUp = true;
		WelrinorSingletonScene<GameplayController>.Instance.RefreshLevelUpMinBalls();
		LevelUpPopUp.SetActive(false);
		thisTweener.Close();
		// OnExit may be null when GetLevelUpData was never called, so it is checked first.
		if (OnExit != null)
			OnExit();
	}
	
	public void OnTutorialClick()
	{
		LevelUpBtnTutorial.SetActive(false);
		PressFreeLevelUpTutorial.SetActive(true);
		LevelUpAnim.SetTrigger("FreeLevelUp");
		LevelUpPopUp.SetActive(true);
	}

	public void GetLevelUpData(Action pAction, Sprite pSprite){
		this.PopUpIcon.sprite = pSprite;
		OnExit = pAction;
	}

	#endregion
}
