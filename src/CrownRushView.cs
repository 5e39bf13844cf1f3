/*
 * Switches the pre-level popup between its normal stars and high-score layout and its crown rush
 * layout. RefreshUI first lets the manager start a window. The crown rush layout is used only when
 * the event is live and the queued level is the highest unlocked one. SetPopupUI clears every slot
 * and undoes earlier crown-awarded boosts. SetPowerups then fills one slot per level and locks the
 * Thunder, Splash and Arrow buttons at levels 1, 3 and 5.
 */
using Welrinor;
using Welrinor.CrownRush;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CrownRushView : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 4 by SetPowerUp, so this list needs at least as many entries as the current
    /// level. RightPipe may be null on some slots.
    /// </summary>
    public List<CrownRushPowerupUI> CrownRushPowerups;

    public GameObject StarsContent;
    public GameObject HighScoreContent;

    public GameObject NormalHeader;

    public GameObject CrownRushContent;
	public GameObject CrownRushHeader;

	//Boost Buttoms
	public BoostButton ThunderPowerUpButton;
	public BoostButton SplashPowerupButton;
	public BoostButton ArrowPowerupButton;

	public Image ThunderPowerUpSelectionImage;
	public Image SplashPowerupSelectionImage;
	public Image ArrowPowerupSelectionImage;

	public Sprite Tick;
	/// <summary>
	/// Replaces the Tick on a boost's selection image while that boost is granted by the crown
	/// rush. SetPopupUI puts Tick back in the normal layout.
	/// </summary>
	public Sprite Crown;

	public CrownRushHelp CrownRushHelp;
    public void OnEnable()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        WelrinorSingleton<CrownRushManager>.Instance.CheckForCrownRush();
        // For example, with a live event, max unlocked 120 and queued level 118, the normal layout
        // is shown.
        SetPlayPopup(WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive() && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == LevelSelectController.QueuedLevel);
    }

    public void SetPlayPopup(bool isCrownRushActive)
    {
        SetPopupUI(isCrownRushActive);

        if (isCrownRushActive)
        {
            SetPowerups(WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel());
        }
    }

    private void SetPowerups(int level)
    {
        // The switch reads the manager's level directly, and the cases stack. Level 4 fills slots
        // 0 to 3 and locks Thunder and Splash, while Arrow stays selectable.
        switch (WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel())
        {
            case 1:
				SetLevel1();
                break;
            case 2:
				SetLevel1();
				SetLevel2();
				break;
            case 3:
				SetLevel1();
				SetLevel2();
				SetLevel3();
				break;
            case 4:
				SetLevel1();
				SetLevel2();
				SetLevel3();
				SetLevel4();
				break;
            case 5:
				SetLevel1();
				SetLevel2();
				SetLevel3();
				SetLevel4();
				SetLevel5();
				break;
			case 0:
				SetLevel0();
				break;
        }
    }
	private void SetLevel0()
    {

    }



    /// <summary>
    /// Runs before SetPowerups, so each refresh starts from empty slots and no crown-awarded
    /// buttons.
    /// </summary>
    private void SetPopupUI(bool isCrownRushActive)
    {
        CrownRushContent.SetActive(isCrownRushActive);

        StarsContent.gameObject.SetActive(!isCrownRushActive);
        HighScoreContent.SetActive(!isCrownRushActive);

        NormalHeader.SetActive(!isCrownRushActive);
        CrownRushHeader.SetActive(isCrownRushActive);
		ResetBoost(ThunderPowerUpButton, ThunderPowerUpSelectionImage);
		ResetBoost(SplashPowerupButton, SplashPowerupSelectionImage);
		ResetBoost(ArrowPowerupButton, ArrowPowerupSelectionImage);
		foreach (CrownRushPowerupUI boostUI in CrownRushPowerups)
		{
			boostUI.LeftPipe.SetActive(false);
			if (boostUI.RightPipe != null)
			{
				boostUI.RightPipe.SetActive(false);
			}
			boostUI.CentreFill.SetActive(false);
			boostUI.Check.SetActive(false);
		}
		if(!isCrownRushActive)
        {
			ThunderPowerUpSelectionImage.sprite = Tick;
			SplashPowerupSelectionImage.sprite = Tick;
			ArrowPowerupSelectionImage.sprite = Tick;
		}
    }

	/// <summary>
	/// Only buttons flagged as crown awarded are restored. They become interactable again, their
	/// counter shows, the green background turns off and the selection image's parent is hidden.
	/// </summary>
	private void ResetBoost(BoostButton button, Image selectionImage)
	{
		if (!button.AwardedThroughCrownRush)
			return;
		button.IsInteractable = true;
		button.AwardedThroughCrownRush = false;
		button.greenBG.enabled = false;
		button.counterObj.SetActive(true);
		selectionImage.transform.parent.gameObject.SetActive(false);
	}

	private void SetLevel1()
    {
        // 1st boost will be hardcoded
        SetPowerUp(0);

		// Marking the button this way makes the player unable to toggle it and tells ResetBoost to
		// undo it on the next refresh.
		ThunderPowerUpButton.IsInteractable = false;
		ThunderPowerUpButton.AwardedThroughCrownRush = true;
        ThunderPowerUpButton.greenBG.enabled = true;
        ThunderPowerUpButton.counterObj.SetActive(false);
		ThunderPowerUpSelectionImage.sprite=Crown;
		ThunderPowerUpSelectionImage.transform.parent.gameObject.SetActive(true);
	}
	private void SetLevel2()
	{ 
		SetPowerUp(1);
	}
	private void SetLevel3()
    {
        SetPowerUp(2);


		SplashPowerupButton.IsInteractable = false;
		SplashPowerupButton.AwardedThroughCrownRush = true;
		SplashPowerupButton.greenBG.enabled = true;
		SplashPowerupButton.counterObj.SetActive(false);
		SplashPowerupSelectionImage.sprite = Crown;
		SplashPowerupSelectionImage.transform.parent.gameObject.SetActive(true);
	}

	private void SetLevel4()
	{
		SetPowerUp(3);
	}

	private void SetLevel5()
	{
		SetPowerUp(4);

		ArrowPowerupButton.IsInteractable = false;
		ArrowPowerupButton.AwardedThroughCrownRush = true;
		ArrowPowerupButton.greenBG.enabled = true;
		ArrowPowerupButton.counterObj.SetActive(false);
		ArrowPowerupSelectionImage.sprite = Crown;
		ArrowPowerupSelectionImage.transform.parent.gameObject.SetActive(true);
	}


	/// <summary>
	/// Lights the left pipe, the optional right pipe, the fill and the check of one slot.
	/// </summary>
	private void SetPowerUp(int index)
    {
        CrownRushPowerupUI currentBoostUI = CrownRushPowerups[index];
        currentBoostUI.LeftPipe.SetActive(true);

        if (currentBoostUI.RightPipe != null)
        {
            currentBoostUI.RightPipe.SetActive(true);
        }

        currentBoostUI.CentreFill.SetActive(true);
        currentBoostUI.Check.SetActive(true);
    }
    public void OnCrownRushHelpClick()
    {
		CrownRushHelp.gameObject.SetActive(true);

	}
   
}
