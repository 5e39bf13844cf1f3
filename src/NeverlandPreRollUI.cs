/*
 * Drives the Neverland pre-roll popup. Initialize reads the ticket state, high score, price and
 * key progress, and runs on enable and again after each purchase or chest action. While no ticket
 * is held, WelrinorUpdate shows the countdown and rebuilds the popup when a ticket appears. Show
 * animates keys won in the last run from a start point into the chest bars, counting up from the
 * pre-run totals. The gem price rises with a persisted purchase index.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NeverlandPreRollUI : WelrinorUpdater
{
    [SerializeField] PlaneTweener tweenMe;
    [SerializeField] GameObject coinUIObj;
    [SerializeField] GameObject rewardedVideoButton;
    [SerializeField] WelrinorButtonInteractable closeButton;

    [Header("HighScore")]
    [SerializeField] WelrinorText highscoreTxt;
    [SerializeField] GameObject highscoreObj;

    [Header("Notificatiton")]
    [SerializeField] GameObject notifyMeObj;

    [SerializeField] GameObject playBtnObj;
    [SerializeField] GameObject paidBtnObj;
    [SerializeField] WelrinorText priceTxt;
    [SerializeField] WelrinorText timerTxt;

    const float KEY_MOVE_DELAY = 0.1f;
    const float KEY_TRAVEL_TIME = 0.8f;
    const float DELAY_IN_BETWEEN_SPAWN = 0.25f;

    /// <summary>
    /// Starts at -1 but is overwritten by ReadBuyIndex in Initialize before any price is computed.
    /// </summary>
    int buyIndex = -1;

    const string BUY_INDEX_KEY = "NeverlandUI.buyIndex";
    float configAdjustFactor = 1.0f;
    
    public NeverlandButton RefNeverlandButton { get; set; }

    [Header("Reward Chest")]
    [SerializeField] private WelrinorText silverKeyText;
    [Header("Reward Chest")]
    [SerializeField] private WelrinorText goldKeyText;
    [SerializeField] private ProgressBar_Controller silverKeyBar;
    [SerializeField] private ProgressBar_Controller goldKeyBar;
    [SerializeField] private Spine.Unity.SkeletonGraphic silverKeyChest;
    [SerializeField] private Spine.Unity.SkeletonGraphic goldKeyChest;
    
    [Header("Moving Items")]
    [SerializeField] MoveMeManipulated ticketMoveMe;
    [SerializeField] MoveMeManipulated silverKeyObj;
    [SerializeField] MoveMeManipulated goldKeyObj;
    [SerializeField] Transform keyStartPos;
    [SerializeField] Transform silverKeyDest;
    [SerializeField] Transform goldKeyDest;
    [SerializeField] Transform movingObjParent;
    [SerializeField] BoostButton[] boostButtons;
    [SerializeField] CanvasGroup popupItemGroup;
    [SerializeField] GameObject overlayBG;
    [SerializeField] FreePreLevelBoostButton freeBoostButton;
    
    

    int silverKeyCount;
    int goldKeyCount;

    private bool IsNeverlandReady { get; set; }
    
    private void Awake()
    {
        configAdjustFactor = AppConfig.ConfigAdjustFactor;
    }

    void OnEnable()
    {
        base.OnEnable();

        Initialize();

        // Removing the handlers before adding them keeps re-enabling from registering them twice.
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;

        GoogleMobileAd.OnRewardedVideoLoaded += CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed += CheckVisibility;
    }

    private void OnDestroy()
    {
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
    }

    void CheckVisibility()
    {
        // The video button is only changed while the coin purchase panel is visible.
        if (coinUIObj.activeSelf)
        {
            rewardedVideoButton.SetActive(CanShowRewardedVideo());
        }
    }

    void Initialize()
    {
        ReadBuyIndex();

        int highScore = LevelPlayerPrefs.GetScore(1000001);
        IsNeverlandReady = WelrinorSingleton<NeverlandManager>.Instance.IsAvailable();

        highscoreTxt.Set(highScore.ToString());
        highscoreObj.SetActive(highScore > 0);

        notifyMeObj.SetActive(!IsNeverlandReady);

        playBtnObj.SetActive(IsNeverlandReady);
        paidBtnObj.SetActive(!IsNeverlandReady);
        
        priceTxt.Set(GetNeverlandPricePrice().ToString());

        // Subtracting the keys won in the last run makes the bars start from the pre-run totals.
        // The key animations in Show then count them back up. This needs OnEnable's Initialize to
        // run before Show's callback zeroes the collected counts.
        silverKeyCount = NItemManager.SilverKey - WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected;
        goldKeyCount = NItemManager.GoldKey - WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected;
        
        UpdateSilverKeyUI(silverKeyCount);
        UpdateGoldKeyUI(goldKeyCount);

        coinUIObj.SetActive(!IsNeverlandReady);

        CheckVisibility();

        RefNeverlandButton.UpdateTicketLayer(IsNeverlandReady, 8);
        
        // When a free random boost is granted, only the button whose boost matches is marked
        // active.
        freeBoostButton.Show(randomBoost =>
        {
            WelrinorSingleton<BoostManager>.Instance.CheckForValidBoost(true);

            foreach (var boostBtn in boostButtons)
            {
                if (boostBtn.myBoost == randomBoost)
                {
                    boostBtn.MarkBoostActive();
                }
            }
        });
        
        // Boosts already free are marked active each time the popup is rebuilt.
        foreach (var boostBtn in boostButtons)
        {
            if (WelrinorSingleton<BoostManager>.Instance.IsFreeBoost(boostBtn.myBoost))
            {
                boostBtn.MarkBoostActive();
            }
        }
    }

    void UpdateSilverKeyUI(int keyCount)
    {
        UpdateKeyUI(keyCount, AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, ref silverKeyChest, ref silverKeyBar, ref silverKeyText);
    }

    void UpdateGoldKeyUI(int keyCount)
    {
        UpdateKeyUI(keyCount, AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, ref goldKeyChest, ref goldKeyBar, ref goldKeyText);
    }

    void UpdateKeyUI(int currentKey, int maxKey, ref Spine.Unity.SkeletonGraphic treasureBoxSpine, ref ProgressBar_Controller progressbar, ref WelrinorText progressbarText)
    {
        // Float division gives the fill. For example, 3 of 5 gives 0.6 and the text "3/5". At 1 or
        // above, the chest loops its Idle animation and the text shows the open label.
        float ratio = (float)currentKey / (float)maxKey;
        progressbar.CurValue = ratio;
        
        // Reinitializes the chest graphic before its animation is set or cleared.
        treasureBoxSpine.Initialize(false);
        if (ratio >= 1)
        {
            treasureBoxSpine.AnimationState.SetAnimation(0, "Idle", true);
            progressbarText.Set(TextStrings.Get(rowIds.ID_OPEN));
        }
        else
        {
            treasureBoxSpine.AnimationState.ClearTrack(0);
            treasureBoxSpine.Skeleton.SetToSetupPose();
            
            progressbarText.Set(string.Format("{0}/{1}", currentKey, maxKey));
        }
    }
    
    bool CanShowRewardedVideo()
    {
        // The video button is hidden once recorded in-app spending exceeds 250, or when no
        // rewarded video is loaded.
        return WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 250 &&  WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo(true);
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        // Polling stops once a ticket is present, because Initialize sets IsNeverlandReady to
        // true.
        if (!IsNeverlandReady)
        {
            if (WelrinorSingleton<NeverlandManager>.Instance.IsAvailable())
            {
                Initialize();
            }
            else
            {
                timerTxt.Set(string.Format(WelrinorSingleton<NeverlandManager>.Instance.GetRemainingTimeString()));
            }

        }
    }

    public void Show()
    {
        // Calling it again while the popup is already active does nothing.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        // Activating the object runs OnEnable and Initialize first, so the pre-run key totals are
        // read before the callback below clears the collected counts.
        gameObject.SetActive(true);
        tweenMe.Show(() =>
        {
            if (WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected > 0)
            {
                MoveKeysToDestination(WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected, true, keyStartPos.position, silverKeyDest.position);
            }

            if (WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected > 0)
            {
                MoveKeysToDestination(WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected, false, keyStartPos.position, goldKeyDest.position);
            }

            // Zeroing both counters keeps a later Show or Initialize from animating or subtracting
            // the same keys again.
            WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected = WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected = 0;
        });
    }

    #region BUTTON_EVENT
    public void ButtonEvent_Play()
    {
        // Input is locked while the ticket flies, so the popup cannot be closed mid-start.
        closeButton.IsInteractable = false;
        
        WelrinorSingleton<BoostManager>.Instance.CheckForValidBoost(true);
        
        popupItemGroup.blocksRaycasts = false;
        overlayBG.SetActive(false);
        
        RefNeverlandButton.FlyTicketToDestination(ticketMoveMe.destination, () =>
        {
            // Passing false starts the run without resetting the event timer.
            WelrinorSingleton<NeverlandManager>.Instance.StartNeverland(false);
        });
    }

    public void ButtonEvent_PayCoin()
    {
        WelrinorSingleton<NeverlandManager>.Instance.PurchaseTicketByGems(GetNeverlandPricePrice(), () =>
        {
            // Only a successful purchase advances and persists the index, so the next price comes
            // from the next cost entry.
            buyIndex++;
            BuyIndexChanged();
            Initialize();
        });
    }

    public void ButtonEvent_WatchAd()
    {
        WelrinorSingleton<NeverlandManager>.Instance.PurchaseTicketByAd(() =>
        {
            Initialize();
        });
    }

    public void ButtonEvent_Close()
    {
        TweenMe coinTween = coinUIObj.GetComponent<TweenMe>();
        coinTween.closeTime = 0.2f;
        coinTween.Close();

        tweenMe.Close(() =>
        {
            RefNeverlandButton.UpdateTicketLayer(false, 8);
            gameObject.SetActive(false);
        });
    }

    public void ButtonEvent_SilverChest()
    {
        WelrinorSingletonScene<NRewardManager>.Instance.OpenSilverChest();

        Initialize();
    }

    public void ButtonEvent_GoldChest()
    {
        WelrinorSingletonScene<NRewardManager>.Instance.OpenGoldChest((giftType) =>
        {
            if (giftType == GiftManager.GiftType.NEVERLAND_TICKET)
            {
                RefNeverlandButton.UpdateTicketLayer(true, 101);
            }
            else if (giftType != GiftManager.GiftType.GEMS)
            {
                Initialize();
            }
        });
        Initialize();
    }
    #endregion
    
    void MoveKeysToDestination(int count, bool isSilverKey, Vector3 starPosition, Vector3 endPosition)
    {
        StartCoroutine(_MoveKeysToDestination(count, isSilverKey, starPosition, endPosition));
    }

    IEnumerator _MoveKeysToDestination(int count, bool isSilverKey, Vector3 startPosition, Vector3 endPosition)
    {
        // Keys spawn one at a time, 0.25 seconds apart. Each key increments its counter and
        // redraws its bar when it arrives, so the bar fills key by key.
        for (int i = 0; i < count; i++)
        {
            var keyObj = Instantiate(isSilverKey ? silverKeyObj: goldKeyObj, movingObjParent);
            keyObj.transform.position = startPosition;
            keyObj.destroyOnReach = true;
            keyObj.delay = KEY_MOVE_DELAY;
            keyObj.travelTime = KEY_TRAVEL_TIME;
            keyObj.Show(endPosition, () =>
            {
                if (isSilverKey)
                {
                    ++silverKeyCount;
                    UpdateSilverKeyUI(silverKeyCount);
                }
                else
                {
                    ++goldKeyCount;
                    UpdateGoldKeyUI(goldKeyCount);
                }
            });

            yield return new WaitForSeconds(DELAY_IN_BETWEEN_SPAWN);
        }
    }

    int GetNeverlandPricePrice()
    {
        // Indexes past the end are clamped to the last cost. For example, with three costs and an
        // index of 5, the index becomes 2, and the clamped value is what gets persisted on the
        // next purchase.
        if (buyIndex >= AppConfig.NeverlandLifeCost.Length)
        {
            buyIndex = AppConfig.NeverlandLifeCost.Length - 1;
        }
        // The int cast truncates the scaled price. For example, a factor of 1.5 and a cost of 25
        // give 37.
        return (int)(configAdjustFactor * AppConfig.NeverlandLifeCost[buyIndex]);
    }

    void BuyIndexChanged()
    {
        ObscuredPrefs.SetInt(BUY_INDEX_KEY, buyIndex);
    }

    void ReadBuyIndex()
    {
        buyIndex = ObscuredPrefs.GetInt(BUY_INDEX_KEY, 0);
    }

    void Update()
    {
        // Pressing T spawns five silver keys flying to the silver chest.
        if (Input.GetKeyDown(KeyCode.T))
        {
            MoveKeysToDestination(5, true, keyStartPos.position, silverKeyDest.position);
        }
    }
}
