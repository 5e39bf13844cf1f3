/*
 * Drives one boost button's look and clicks. IsUnlocked combines UnlockManager's answer with a
 * forced lock. RefreshMe sets the lock visuals, the parent material, the counter and the selection
 * markers from BoostManager state. Clicks on unlocked boosts are forwarded to BoostDialogUI. While
 * enabled, the button listens to BoostManager.BoostChanged so it redraws when boosts change. A
 * button marked AwardedThroughCrownRush ignores presses and keeps its visuals while Crown Rush is
 * live and the queued level is the highest unlocked one.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class BoostButton : WelrinorButtonInteractable
{
    public BoostType myBoost;
    /// <summary>
    /// When true, the button reads as locked even if UnlockManager reports the boost unlocked.
    /// OnClick sets it for Neverland pre-level boosts pressed in the game scene.
    /// </summary>
    public bool forcedLockBoost;
    public GameObject counterObj;
    public GameObject selectedObj;
    public WelrinorText counterText;

    [SerializeField]
    private GameObject unlockInfo;
    [SerializeField]
    private Material matLocked;
    [SerializeField]
    private Material matUnlocked;
    [SerializeField]
    private Image infiniteImg;
    [SerializeField]
    public Image greenBG;
    [SerializeField]
    private GameObject forcedSelectedObj;
    public bool autoSetBoostSprite = true;

    private Image myImg;
    /// <summary>
    /// Limits the locked-boost toast to one per component instance; nothing here resets it.
    /// </summary>
    private bool toastShown = false;
    public bool AwardedThroughCrownRush = false;

    public bool IsUnlocked
    {
        get
        {
            return WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myBoost) && !forcedLockBoost;
        }
    }

    protected void Awake()
    {
        base.Awake();
    }

    protected void OnEnable()
    {
        base.OnEnable();

        // Disable freebie boosts that should not be pressable in map
        if ((myBoost.IsPreLevelBoost() && WelrinorSingleton<BoostManager>.Instance.IsFreeBoost(myBoost) && Constants.Levels.IsMap()))
            IsInteractable = false;

        if (AwardedThroughCrownRush && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive() && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == LevelSelectController.QueuedLevel)
            IsInteractable = false;

        // Disable interaction to freebie we are trying to award at this level
        BoostType boostToUnlock = WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(LevelSelectController.QueuedLevel, true);
        GetComponent<Image>().raycastTarget = !(myBoost.IsPreLevelBoost() && myBoost == boostToUnlock);

        myImg = transform.GetComponent<Image>();
        // Removing before adding keeps exactly one handler registered, even if OnEnable runs
        // again.
        BoostManager.BoostChanged -= RefreshMe;
        BoostManager.BoostChanged += RefreshMe;
        RefreshMe();
    }

    protected void OnDisable()
    {
        base.OnDisable();
        BoostManager.BoostChanged -= RefreshMe;
    }
#pragma warning disable 618
    protected override void OnClick()
    {
        base.OnClick();
        if (AwardedThroughCrownRush && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive() && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == LevelSelectController.QueuedLevel)
            return;

        if (!IsUnlocked)
        {
             // Shows the toast only if no other toast is visible, and never for Neverland boosts.
             if (!toastShown && !WelrinorSingletonSafe<WelrinorToast>.Instance.IsVisible && !myBoost.IsNeverlandBoost())
             {
                toastShown = true;
                WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor(TextStrings.Get(Google2u.Localization.rowIds.ID_PLAY_MORE), 1.5f);
             }
            return;
        }

        if (WelrinorSingletonSafe<BoostDialogUI>.HasInstance)
        {
            if (myBoost.IsGameplayBoost())
            {
                // A gameplay boost reaches the dialog only when GameplayController can take a
                // boost bubble now; otherwise the click does nothing.
                if (WelrinorSingletonScene<GameplayController>.Instance.CanLoadBoostBubble())
                    WelrinorSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(myBoost, transform);
            }
            else if (myBoost.IsPreLevelBoost())
            {
                WelrinorSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(myBoost, transform);
                // Recomputed on each pre-level press. It is true only for a Neverland boost in the
                // game scene and false otherwise, so such a boost shows as locked after it is used
                // during play.
                forcedLockBoost = Constants.Levels.IsGame() && myBoost.IsNeverlandBoost() ? true : false;
                RefreshMe();
            }
        }
    }

    void RefreshMe()
    {
        // BoostChanged is a static event, so this handler can fire after the component is
        // destroyed. Unity's null comparison catches that case.
        if (this == null)
            return;
        if (unlockInfo != null)
            unlockInfo.SetActive(!IsUnlocked);

        // For a Crown Rush award on its own level, only unlockInfo is updated; all other visuals
        // stay as they were.
        if (AwardedThroughCrownRush && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == LevelSelectController.QueuedLevel && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
            return;

        if (!IsUnlocked)
        {
            myImg.enabled = false;
            transform.GetChild(0).gameObject.SetActive(true);
            transform.parent.GetComponent<Image>().material = matLocked;

            if (selectedObj != null)
                selectedObj.SetActive(false);
            if (greenBG != null)
                greenBG.enabled = false;
            if (counterText != null)
                counterText.gameObject.SetActive(false);
            if (infiniteImg != null)
                infiniteImg.gameObject.SetActive(false);
        }
        else if (autoSetBoostSprite)
        {
            myImg.enabled = true;
            transform.GetChild(0).gameObject.SetActive(false);
            transform.parent.GetComponent<Image>().material = matUnlocked;
        }


        int count = WelrinorSingleton<BoostManager>.Instance.GetBoostCount(myBoost);
        if (counterObj != null)
            counterObj.SetActive(count > 0 && IsUnlocked);
        if (counterText != null)
        {
            counterText.Set(WelrinorStringLib.getNumberString(count, true));
            counterText.gameObject.SetActive(IsUnlocked);
        }

        if (selectedObj != null)
        {
            bool activated = myBoost.IsPreLevelBoost() && WelrinorSingleton<BoostManager>.Instance.IsPreLevelBoostActivated(myBoost);
            selectedObj.SetActive(activated && IsUnlocked);
            // When selectedObj exists, this replaces the count check above. counterObj shows
            // whenever the boost isn't activated, so with a count of 0 and not activated it is
            // still visible.
            if (counterObj != null)
                counterObj.SetActive(!activated && IsUnlocked);
            if (greenBG != null)
                greenBG.enabled = activated && IsUnlocked;
        }

        // A free boost shows the forced marker and hides the normal one, overriding the activated
        // state set just above.
        if (WelrinorSingleton<BoostManager>.Instance.IsFreeBoost(myBoost))
        {
            if (forcedSelectedObj != null)
                forcedSelectedObj.SetActive(true);
            if (selectedObj != null)
                selectedObj.SetActive(false);
        }
        else
        {
            if (forcedSelectedObj != null)
                forcedSelectedObj.SetActive(false);
        }
#pragma warning restore 618
    }

    /// <summary>
    /// Blocks further presses and redraws the current state.
    /// </summary>
    public void MarkBoostActive()
    {
        IsInteractable = false;
        RefreshMe();
    }
}
