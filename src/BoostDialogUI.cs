/*
 * A singleton dialog between boost buttons and the boost systems. BoostButtonPressed decides
 * whether a press toggles an owned pre-level boost, applies or spends a boost at once, or opens
 * the purchase panel filled with BuyBoostItemUI entries. Purchases go through BuyBoostPressed to
 * BoostManager. Gameplay boosts end as a special bubble in GameplayController, either loaded
 * directly in the game scene or delivered by an icon that flies to the loaded bubble. AwardBoost
 * applies pre-level boosts with a short-lived effect prefab. Game touch is off while the panel is
 * open, and ClosePressed turns it back on.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;
using ValbeNex;

public class BoostDialogUI : WelrinorSingletonSafe<BoostDialogUI>
{
    public PlaneTweener content;
    public WelrinorText titleText;
    public WelrinorText descriptionText;
    /// <summary>
    /// Filled in Awake from children, inactive ones included. Public entry points check it for null
    /// and call Awake themselves, so they work even if called before Awake has run.
    /// </summary>
    BuyBoostItemUI[] buyBoostItems;
    public WelrinorAudioSource myAudio;
    /// <summary>
    /// The boost being handled; BoostButtonPressed sets it, and Show, BuyBoostPressed and
    /// SpawingBubble's callers read it.
    /// </summary>
    BoostType myBoost;
    public Image icon;
    public GameObject imgPrefab;
    public TweenMe coins;
    public GameObject boostPower_Arrow;
    public GameObject boostPower_DoubleScore;
    public GameObject boostPower_ThreeBubble;

    [SerializeField]
    WelrinorEscapeButton welrinorEscapeButton;
    [SerializeField]
    GameObject boostPower_Splash;
    [SerializeField]
    GameObject boostPower_PlusBalls;
    [SerializeField]
    GameObject boostPower_ThunderBubble;
    [SerializeField]
    GameObject boostPower_Freeze;
    [SerializeField]
    GameObject boostPower_Parachute;
    [SerializeField]
    GameObject boostPower_SuperBomb;
    [SerializeField]
    GameObject boostPower_Sheild;
    [SerializeField]
    GameObject boostPower_DoubleCollectiable;

    /// <summary>
    /// Start point for the flying icon in SpawnMoveToBubble; null leaves the icon where the prefab
    /// places it under the dialog.
    /// </summary>
    Transform spawnPos = null;
    /// <summary>
    /// Read once from AppConfig in Awake and applied to every price in GetCost.
    /// </summary>
    float configAdjustFactor = 1.0f;

    #region getter
    /// <summary>
    /// Returns null outside a scene with a GameplayController; IsGameActive relies on that to
    /// report false.
    /// </summary>
    GameplayController controller
    {
        get
        {
            if (WelrinorSingletonScene<GameplayController>.HasInstance)
                return WelrinorSingletonScene<GameplayController>.Instance;
            else
                return null;
        }
    }

    ArrowController arrowController
    {
        get
        {
            if (WelrinorSingletonScene<GameplayController>.HasInstance)
                return WelrinorSingletonScene<GameplayController>.Instance._shootArrow;
            else
                return null;
        }
    }
    #endregion

    void Awake()
    {
        base.Awake();
        buyBoostItems = GetComponentsInChildren<BuyBoostItemUI>(true);
        content.gameObject.SetActive(false);
        coins.gameObject.SetActive(false);
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
    }

    int GetCost(BoostType myBoost)
    {
        // The product is truncated, not rounded: a factor of 1.5 and an original cost of 35 give
        // 52.5, shown as 52.
        return (int)(configAdjustFactor * WelrinorSingleton<BoostManager>.Instance.GetOrigCost(myBoost));
    }

    void Show(bool showTutorialOverlay = false)
    {
        // Only specific boosts have a name and description to show; any other value closes the
        // dialog instead of opening it.
        if (myBoost.IsSpecific())
        {
            titleText.Set(myBoost.GetName());
            descriptionText.Set(myBoost.GetDescription());
        }
        else
        {
            ClosePressed();
            return;
        }

        // Closing by escape is off while the tutorial overlay is shown.
        welrinorEscapeButton.enabled = !showTutorialOverlay;
        icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(myBoost);

        BuyBoostItemUI tutorialBoost = null;
        foreach (var b in buyBoostItems)
        {
            b.Set(WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(myBoost), GetCost(myBoost), myBoost);

            // The tutorial points at the item whose pack size equals the free count for its boost
            // kind: gameplay or pre-level. If several match, the last one in child order wins.
            if (showTutorialOverlay &&
                (myBoost.IsGameplayBoost() ?
                    b.count == BoostManager.FREE_INGAME_BOOST_COUNT :
                    b.count == BoostManager.FREE_PRELEVEL_BOOST_COUNT))
            {
                tutorialBoost = b;
            }
        }
        // The overlay is opened from the callback passed to content.Show, and only when a matching
        // item was found.
        content.Show(() =>
        {
            if (showTutorialOverlay && tutorialBoost != null)
            {
                TutorialOverlay.Instance.Show(tutorialBoost.transform.position, tutorialBoost, true, true, true);
            }
        });
        coins.gameObject.SetActive(true);
        // Game touches stay blocked while the panel is open; ClosePressed restores them in its
        // close callback.
        if (controller != null)
            controller.IsGameTouchActive = false;
    }

    public void BoostButtonPressed(BoostType boost, Transform spawnPos = null)
    {
        if (buyBoostItems == null)
            Awake();
        myBoost = boost;
        // Both are stored before the checks below, so even a rejected press replaces the previous
        // boost and spawn position.
        this.spawnPos = spawnPos;
        // While a game is active, only Neverland pre-level boosts are allowed; while none is
        // active, gameplay boosts are refused.
        if (IsGameActive() && boost.IsPreLevelBoost() && !boost.IsNeverlandBoost())
        {
            WelrinorLog.Error("Game is active and buying pre level boost");
            return;
        }
        if (!IsGameActive() && boost.IsGameplayBoost())
        {
            WelrinorLog.Error("Game is not active and buying game level boost");
            return;
        }

        if (boost.IsPreLevelBoost())
        {
            // Pre- Level boosts can be activated before every level
            if (boost.IsNeverlandBoost())
            {
                // while playing the game this should not be calling
                if (Constants.Levels.IsMap())
                {
                    // On the map, an owned Neverland boost is toggled. With none owned, the press
                    // falls through to the purchase panel. In the game scene it is applied at once
                    // through AwardBoost, without the panel.
                    if (WelrinorSingleton<BoostManager>.Instance.boostPurchased[boost] > 0)
                    {
                        WelrinorLog.Info("Toggle neverland level boost :" + myBoost);
                        WelrinorSingleton<BoostManager>.Instance.TogglePreLevelBoost(myBoost);
                        return;
                    }
                }
                else if (Constants.Levels.IsGame())
                {
                    AwardBoost(boost);
                    return;
                }
            }
            else
            {
                // An ordinary pre-level boost is toggled when at least one is owned; otherwise the
                // purchase panel opens.
                if (WelrinorSingleton<BoostManager>.Instance.boostPurchased[boost] > 0)
                {
                    WelrinorLog.Info("Toggle pre level boost :" + myBoost);
                    WelrinorSingleton<BoostManager>.Instance.TogglePreLevelBoost(myBoost);
                    return;
                }
            }
        }
        if (boost.IsGameplayBoost())
        {
            // A gameplay boost that can't be used now shows its reason and stops. An owned one is
            // spent and spawned. If SpendBoost fails, the press falls through to the purchase
            // panel.
            if (!CanAwardBoost(myBoost))
            {
                WelrinorToast.Instance.Show(GetBlockingReason(myBoost), 2.5f);
                return;
            }
            if (WelrinorSingleton<BoostManager>.Instance.SpendBoost(myBoost))
            {
                SpawingBubble(myBoost);
                return;
            }
        }
        // The tutorial flag passed to Show is the boost's unlocked state.
        Show(myBoost.IsUnlocked());
    }

    public void ClosePressed()
    {
        coins.CloseDisable();
        TutorialOverlay.Instance.Hide();
        if (buyBoostItems == null)
            Awake();
        // Touch is restored and the panel deactivated only when the close callback runs.
        content.Close(() =>
        {
            if (controller != null)
                controller.IsGameTouchActive = true;

            content.gameObject.SetActive(false);
        });
    }

    public void BuyBoostPressed(int count, int price)
    {
        if (buyBoostItems == null)
            Awake();
#pragma warning disable 618
        // BuyBoost reports success. On failure the diamond shop opens, tagged with "Boost." plus
        // the boost name.
        if (WelrinorSingleton<BoostManager>.Instance.BuyBoost(myBoost, count, price))
        {
            if (myBoost.IsGameplayBoost())
            {
                // After buying a gameplay pack, one boost is spent and spawned at once only if it
                // can be used now; otherwise the pack stays in the inventory. The purchase
                // analytics event is sent only on this path.
                if (CanAwardBoost(myBoost))
                {
                    WelrinorSingleton<BoostManager>.Instance.SpendBoost(myBoost);
                    SpawingBubble(myBoost);
                    ValbeNexbaseAnalytics.SendBoostPackPurchased(count);
                }
            }
            else
            {
                // Pre-level purchases go back through BoostButtonPressed, which toggles the boost
                // if boostPurchased is now above zero.
                BoostButtonPressed(myBoost, null);
            }
            ClosePressed();
        }
        else
        {
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Boost." + myBoost.ToString(), WelrinorPivot.None);
        }
#pragma warning restore 618
    }

    public void AwardFreeBoost(BoostType boostType, int count, ReasonLabel reasonLabel, bool saveBoost)
    {
        if (saveBoost)
        {
            // A saved reward goes into the inventory. Unless it is already activated, it is then
            // pressed through BoostButtonPressed so the toggle path can activate it. An unsaved
            // reward only goes to AddFreeAwardedBoost.
            WelrinorSingleton<BoostManager>.Instance.AddBoost(boostType, count, true, reasonLabel, true);

            if (!WelrinorSingleton<BoostManager>.Instance.IsPreLevelBoostActivated(boostType))
                BoostButtonPressed(boostType);
        }
        else
        {
            WelrinorSingleton<BoostManager>.Instance.AddFreeAwardedBoost(boostType);
        }
    }

    string GetBlockingReason(BoostType boost)
    {
        switch (boost)
        {
            case BoostType.Magic: return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_MAGIC_WASTE);
            case BoostType.Bomb: return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_BOMB_WASTE);
            case BoostType.Arrow: return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_ARROW_WASTE);
            case BoostType.PeekUp: return TextStrings.Get(Google2u.Localization.rowIds.ID_BOOST_PEEK_WASTE);
            case BoostType.Fireball: return TextStrings.Get(Google2u.Localization.rowIds.ID_FIREBALL_WASTE);
            case BoostType.Snake: return TextStrings.Get(Google2u.Localization.rowIds.ID_SNAKE_WASTE);
            default:
                Debug.Log("Searching for  : " + boost);

                return string.Empty;
        }
    }

    bool CanAwardBoost(BoostType boost)
    {
        // This check also ensures controller is not null in the cases below.
        if (!IsGameActive())
            return false;
        switch (boost)
        {
            // Gold-ball boosts don't stack: one is refused while a ball of the same gold color is
            // loaded.
            case BoostType.Magic:
                return !controller.HasLoadedBoostBall((int)BubbleColor.Gold_Magic);
            case BoostType.Bomb:
                return !controller.HasLoadedBoostBall((int)BubbleColor.Gold_Bomb);
            case BoostType.Fireball:
                return !controller.HasLoadedBoostBall((int)BubbleColor.Gold_Fireball);
            case BoostType.Snake:
                return !controller.HasLoadedBoostBall((int)BubbleColor.Gold_Snake);
            case BoostType.Arrow:
                return arrowController.CanIncreaseLength();
            case BoostType.PeekUp:
                return !controller.isPeeking;
            case BoostType.ThreeBubbles:
                return controller.CanAwardBonusWaitingBubble();
            // Pre-level-type boosts used during play are refused if already active in this level.
            case BoostType.DoubleScore:
                return !controller.IsPreLvlBoostActive(BoostType.DoubleScore);
            case BoostType.PlusBalls:
                return !controller.IsPreLvlBoostActive(BoostType.PlusBalls);
            case BoostType.Splash:
                return !controller.IsPreLvlBoostActive(BoostType.Splash);
            case BoostType.ThunderBubble:
                return !controller.IsPreLvlBoostActive(BoostType.ThunderBubble);
        }

        // Types not listed, Freeze for one, are always allowed while the game is active.
        return true;
    }

    /// <summary>
    /// Instantitate the boost power prefab
    /// </summary>
    public void SpawnPreLevelBoost(BoostType boost)
    {
        // Each effect instance is destroyed after 2 seconds. Unknown types log an error and spawn
        // nothing.
        GameObject go = null;
        switch (boost)
        {
            case BoostType.Arrow:
                go = Instantiate(boostPower_Arrow);
                break;
            case BoostType.ThreeBubbles:
                go = Instantiate(boostPower_ThreeBubble);
                break;
            case BoostType.DoubleScore:
                go = Instantiate(boostPower_DoubleScore);
                break;
            case BoostType.PlusBalls:
                go = Instantiate(boostPower_PlusBalls);
                break;
            case BoostType.ThunderBubble:
                go = Instantiate(boostPower_ThunderBubble);
                break;
            case BoostType.Splash:
                go = Instantiate(boostPower_Splash);
                break;
            case BoostType.Freeze:
                go = Instantiate(boostPower_Freeze);
                break;
            case BoostType.Parachute:
                go = Instantiate(boostPower_Parachute);
                break;
            case BoostType.SuperBomb:
                go = Instantiate(boostPower_SuperBomb);
                break;
            case BoostType.Sheild:
                go = Instantiate(boostPower_Sheild);
                break;
            case BoostType.DoubleCollectiable:
                go = Instantiate(boostPower_DoubleCollectiable);
                break;
            default:
                WelrinorLog.Error("Awarding unknown boost: " + boost);
                break;
        }

        if (go != null)
            Destroy(go, 2f);
    }

    public void AwardBoost(BoostType boost, bool showToast = false)
    {
        // The first six cases mark the boost active on GameplayController; the later ones activate
        // it on NGameplayController. showToast adds a 4-second message, except for ThunderBubble,
        // which has none.
        switch (boost)
        {
            case BoostType.Arrow:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.Arrow, true);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_ARROW_INCREASED), 4.000f);
                }
                break;
            case BoostType.ThreeBubbles:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.ThreeBubbles, true);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_THREE_BUBBLE_AWARDED), 4.000f);
                }
                break;
            case BoostType.DoubleScore:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.DoubleScore, true);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_DOUBLE_SCORE_DETAILS), 4.000f);
                }
                break;
            case BoostType.PlusBalls:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.PlusBalls, true);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_PLUS_BALLS_AWARDED, 5), 4.000f);
                }
                break;
            case BoostType.ThunderBubble:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.ThunderBubble, true);
                break;
            case BoostType.Splash:
                SpawnPreLevelBoost(boost);
                controller.MarkPreLvlBoostActive(BoostType.Splash, true);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SPLASH), 4.000f);
                }
                break;
            case BoostType.Freeze:
                SpawnPreLevelBoost(boost);
                WelrinorSingletonScene<NGameplayController>.Instance.ActivateBoost(BoostType.Freeze);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_FREEZE_AWARDED), 4.000f);
                }
                break;
            case BoostType.Parachute:
                SpawnPreLevelBoost(boost);
                WelrinorSingletonScene<NGameplayController>.Instance.ActivateBoost(BoostType.Parachute);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_PARACHUTE_AWARDED), 4.000f);
                }
                break;
            case BoostType.SuperBomb:
                SpawnPreLevelBoost(boost);
                // The SuperBomb flag is set at once, but activation and its toast come 2 seconds
                // later through a LeanTween delayed call on this object. That matches the effect
                // prefab's lifetime.
                WelrinorSingletonScene<NGameplayController>.Instance.IsBoostActive_SuperBomb = true;
                LeanTween.delayedCall(gameObject, 2f, () =>
                {
                    WelrinorSingletonScene<NGameplayController>.Instance.ActivateBoost(BoostType.SuperBomb);
                    if (showToast)
                    {
                        WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SUPER_BOMB_AWARDED), 4.000f);
                    }
                });
                break;
            case BoostType.Sheild:
                SpawnPreLevelBoost(boost);
                WelrinorSingletonScene<NGameplayController>.Instance.ActivateBoost(BoostType.Sheild);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_SHIELD_AWARDED), 4.000f);
                }
                break;
            case BoostType.DoubleCollectiable:
                SpawnPreLevelBoost(boost);
                WelrinorSingletonScene<NGameplayController>.Instance.ActivateBoost(BoostType.DoubleCollectiable);
                if (showToast)
                {
                    WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_DOUBLE_KEYS_AWARDED), 4.000f);
                }
                break;
            default:
                WelrinorLog.Error("Awarding unknown boost: " + boost);
                break;
        }

        // The sound and the quest count run for every call, unknown types included.
        if (myAudio != null)
            myAudio.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxBoosts.prelevelActivation);

        WelrinorSingleton<WelrinorQuestManager>.Instance.BoostUsed(boost);
    }

    bool IsGameActive()
    {
        // Counts as active only after the game has started and loading is done, before it ends,
        // and while a bubble is loaded; a missing controller gives false.
        return controller != null && controller.gameStarted && controller.allLoadingDone && !controller.gameEnded && controller.HasLoadedBubble();
    }


    void SpawingBubble(BoostType boost)
    {
        // In the game scene the controller loads the boost bubble itself. Elsewhere an icon flies
        // to the loaded bubble, and ChangeToBoostBubble runs when it arrives.
        if (Constants.Levels.IsGame())
        {
            WelrinorSingletonScene<GameplayController>.Instance.LoadBoostBubble(boost, 1.1f);
        }
        else
        {
            SpawnMoveToBubble(WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(boost), () =>
            {
                ChangeToBoostBubble(boost);
            });
        }
    }

    public void ChangeToBoostBubble(BoostType boost)
    {
        // Usage is recorded with both LevelPlayMonitor and the quest manager. Bubble boosts
        // recolor the loaded bubble to their gold color, and PeekUp goes through AwardPeekUp
        // instead.
        WelrinorSingleton<LevelPlayMonitor>.Instance.BoostUsed(boost);
        switch (boost)
        {
            case BoostType.Magic:
                controller.ConvertToBoostBubble((int)BubbleColor.Gold_Magic);
                break;
            case BoostType.Bomb:
                controller.ConvertToBoostBubble((int)BubbleColor.Gold_Bomb);
                break;
            case BoostType.PeekUp:
                controller.AwardPeekUp();
                break;
            case BoostType.Fireball:
                controller.ConvertToBoostBubble((int)BubbleColor.Gold_Fireball);
                break;
            case BoostType.Snake:
                controller.ConvertToBoostBubble((int)BubbleColor.Gold_Snake);
                break;
            default:
                WelrinorLog.Error("Awarding unknown boost: " + boost);
                break;
        }

        if (myAudio != null)
            myAudio.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxBoosts.boostActivate);

        WelrinorSingleton<WelrinorQuestManager>.Instance.BoostUsed(boost);
    }

    void SpawnMoveToBubble(Sprite icon, System.Action onComplete)
    {
        var temp = GameObject.Instantiate(imgPrefab);
        // Passing false keeps the prefab's local transform under the dialog; spawnPos, when set,
        // then moves the icon to the pressed button.
        temp.transform.SetParent(transform, false);
        temp.GetComponent<Image>().sprite = icon;
        if (spawnPos != null)
            temp.transform.position = spawnPos.position;
        temp.SetActive(true);
        // The icon flies for 0.5 seconds to the loaded bubble's position. onComplete runs before
        // the game is unpaused and the icon destroyed.
        LeanTween.move(temp, controller.GetLoadedBubblePos(), 0.5f).setEase(LeanTweenType.easeInOutExpo).setOnComplete(() =>
        {
            onComplete();
            WelrinorSingletonScene<GameplayController>.Instance.gamePaused = false;
            GameObject.Destroy(temp);
        });

    }
}
