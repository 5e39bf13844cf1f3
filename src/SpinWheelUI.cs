/*
 * Runs the spin wheel screen: it decides each prize before the wheel turns, grants it when the
 * wheel stops and sells extra spins for gems. The eight wheel sections map one to one to gift
 * types through GetPrize and GetSection. EnableSpin draws a prize from GiftManager and passes its
 * section to the wheel with three callbacks: tap down locks the close button, start spends a spin,
 * and finish grants the gift and calls Check. Check reloads the persisted buyIndex, grants a free
 * spin when the event is ready and shows the priced buy button when no spins remain.
 * WelrinorUpdate polls the event and the countdown text.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using UnityEngine;

public class SpinWheelUI : WelrinorUpdater
{
    public LuckyWheel wheel;
    public TweenMe buySpinButton;
    public WelrinorText spinNowText;
    public WelrinorText nextFreeSpinText;
    public WelrinorText buySpinPrice;
    public WelrinorButtonInteractable close;

    public const string MY_EVENT_KEY = "SpinWheelEvent";
    public const int MY_EVENT_HOURS = 24;

    bool isWheelSpinning;

    [SerializeField] Transform spawnPoint;
    [SerializeField] GameObject spinWheelNotification;

    [SerializeField] PlaneTweener spinUITween;
    [SerializeField] TweenMe coinUIObj;
    int buyIndex = 0;

    const string BUY_INDEX_KEY = "SpinWheelUI.buyIndex";
    float configAdjustFactor = 1;

    /// <summary>
    /// Check runs at once, so a free spin that is already due is granted as soon as the screen is
    /// created.
    /// </summary>
    void Awake()
    {
        if(nextFreeSpinText != null)
            SetEnableSpinTimer(false);

        configAdjustFactor = AppConfig.ConfigAdjustFactor;

        Check();
    }

    public void EnableSpin()
    {
        // Skipped while the wheel is spinning, so a wheel in motion is never given a new target
        // section.
        if (ItemManager.Spins > 0 && !isWheelSpinning)
        {
            var expectedPrize = GetExpectedPrize();
            var section = GetSection(expectedPrize);
            wheel.Initialize(section, OnTapDownOnWheel, OnWheelStarted, OnWheelFinished);
        }
    }

    /// <summary>
    /// Gets the expected prize.
    /// </summary>
    /// <returns></returns>
    GiftManager.GiftType GetExpectedPrize()
    {
        // Only the type is kept; GetMyQuantity works out the amount when the wheel finishes.
        return WelrinorSingleton<GiftManager>.Instance.GetRandomGift(true, true, true, false).type;
    }

    /// <summary>
    /// Get the monetary value given for certain type
    /// </summary>
    int GetMyQuantity(GiftManager.GiftType myGiftType)
    {
        switch (myGiftType)
        {
            case GiftManager.GiftType.GEMS:
                // The gem amount is picked at random from one of three lists. It uses the
                // first-gift list when GiftUI.IsFirstGift is true for SpinWheelGift, the paid list
                // when the player has spent any dollars, and the free-user list otherwise.
                var numGem = WelrinorRandom.pickRandom(GiftUI.IsFirstGift(ReasonLabel.SpinWheelGift) ?
                    AppConfig.FirstGoldGift.GoldGiftSpinWheel :
                WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 0 ?
                AppConfig.GoldGiftSpinWheel :
                AppConfig.GoldGiftSpinWheel_FreeUser);
                return numGem;

            case GiftManager.GiftType.LIFE:
                // Fills lives up to the cap but never gives fewer than 1: a cap of 5 with 3 lives
                // gives 2, and full lives still give 1.
                return Mathf.Max(1, ItemManager.CapOfLife - ItemManager.Lifes);

            default:
                return 1;
        }
    }

    /// <summary>
    /// Inverse of GetSection, and both must follow the wheel's section order. An out-of-range
    /// section is logged and treated as GEMS.
    /// </summary>
    public GiftManager.GiftType GetPrize(int section)
    {
        switch (section)
        {
            case 0:
                return GiftManager.GiftType.GEMS;

            case 1:
                return GiftManager.GiftType.JACKPOT;

            case 2:
                return GiftManager.GiftType.FIREBALL;

            case 3:
                return GiftManager.GiftType.BOMB;

            case 4:
                return GiftManager.GiftType.ARROW;

            case 5:
                return GiftManager.GiftType.SNAKE;

            case 6:
                return GiftManager.GiftType.LIFE;

            case 7:
                return GiftManager.GiftType.COLORFUL;
        }

        WelrinorLog.Error("SpinWheelUI.GetPrize : Invalid section: " + section);
        return GiftManager.GiftType.GEMS;
    }

    public int GetSection(GiftManager.GiftType gift)
    {
        switch (gift)
        {
            case GiftManager.GiftType.GEMS:
                return 0;

            case GiftManager.GiftType.JACKPOT:
                return 1;
                
            case GiftManager.GiftType.FIREBALL:
                return 2;

            case GiftManager.GiftType.BOMB:
                return 3;

            case GiftManager.GiftType.ARROW:
                return 4;

            case GiftManager.GiftType.SNAKE:
                return 5;

            case GiftManager.GiftType.LIFE:
                return 6;
                
            case GiftManager.GiftType.COLORFUL:
                return 7;
        }

        // An unmapped gift type is logged and lands on section 0, the gems section.
        WelrinorLog.Error("SpinWheelUI.GetSection : Invalid GiftType: " + gift);
        return 0;
    }

    void OnTapDownOnWheel()
    {
        isWheelSpinning = true;
        // Close is locked on touch, before the spin starts, and WelrinorUpdate reopens it once
        // isWheelSpinning is cleared.
        close.IsInteractable = false;
    }

    void OnWheelStarted()
    {
        isWheelSpinning = true;
        spinNowText.Set(string.Empty);
        // The spin is spent when the wheel starts, not on the tap.
        WelrinorSingleton<ItemManager>.Instance.SpendSpin(1);
    }

    GiftManager.GiftReward newGiftReward(GiftManager.GiftType giftType)
    {
        return new GiftManager.GiftReward(giftType, GetMyQuantity(giftType), ReasonLabel.SpinWheelGift);
    }
    
    void OnWheelFinished(int section)
    {
        var reward = GetPrize(section);
        WelrinorLog.Warn("OnWheelFinished.Reward: " + reward);
        // The gems section pays three rewards together through GiftUI: a life refill, gems and one
        // random boost among those unlocked.
        if (reward == GiftManager.GiftType.GEMS) //This is complex reward it will have gems and life
        {
            //Special giftUI for this handles, all gift
            var listGifts = new System.Collections.Generic.List<GiftManager.GiftReward>();
            listGifts.Add(newGiftReward(GiftManager.GiftType.LIFE));
            listGifts.Add(newGiftReward(GiftManager.GiftType.GEMS));
            listGifts.Add(CheckUnlockedGift());
            
            
            WelrinorSingletonScene<GiftUI>.Instance.GiveGifts(listGifts);
        }
        else
        {
            var gift = newGiftReward(reward);
            WelrinorSingleton<GiftManager>.Instance.GiveGift(gift, spawnPoint.position);
        }

        Check();
        spinNowText.Set(TextStrings.Get(rowIds.ID_SPIN_NOW));
        isWheelSpinning = false;
    }

    /// <summary>
    /// Collects the gift types of the unlocked boosts among bomb, arrow, snake, fireball and magic,
    /// then picks one at random.
    /// </summary>
    GiftManager.GiftReward CheckUnlockedGift()
    {
        System.Collections.Generic.List<GiftManager.GiftType> listUnlocked = new System.Collections.Generic.List<GiftManager.GiftType>();

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Bomb))
            listUnlocked.Add(GiftManager.GiftType.BOMB);

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Arrow))
            listUnlocked.Add(GiftManager.GiftType.ARROW);

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))
            listUnlocked.Add(GiftManager.GiftType.SNAKE);

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Fireball))
            listUnlocked.Add(GiftManager.GiftType.FIREBALL);
                    
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Magic))
            listUnlocked.Add(GiftManager.GiftType.COLORFUL);

        return newGiftReward(WelrinorRandom.pickRandom(listUnlocked));
    }
    
    void Check()
    {        
        ReadBuyIndex();

        if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(MY_EVENT_KEY, true))
        {
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(MY_EVENT_KEY, MY_EVENT_HOURS);
            AddFreeSpin();
        }
        
        // With no spins, the price is shown and the buy button and coin display come in. Otherwise
        // the buy button closes and is deactivated after its tween, with a check against a
        // destroyed screen, and the coin display closes 1.5 seconds later.
        if (ItemManager.Spins == 0)
        {
            buySpinPrice.Set(GetSpinPrice().ToString());
            buySpinButton.Show();
            if (!coinUIObj.gameObject.activeSelf)
                coinUIObj.Show();

        }
        else
        {
            buySpinButton.Close(delegate {
                if (this != null && buySpinButton != null)
                    buySpinButton.gameObject.SetActive(false);
            });

            LeanTween.delayedCall(gameObject, 1.5f, delegate {
                coinUIObj.CloseDisable();
            });

            EnableSpin();
            SetEnableSpinTimer(false);
        }
    }

    public void BuySpinClicked()
    {
        int spinPrice = GetSpinPrice();

        // With too few gems the diamond shop opens instead and no spin is added.
        if (WelrinorSingleton<ItemManager>.Instance.TrySpendGems(spinPrice, ReasonLabel.SpinWheelBuy))
        {
            AddPurchasedSpin();
            Check();
        }
        else
        {
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "SpinWheel");
        }
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        // A due free spin is granted even while the screen stays open.
        if(WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(MY_EVENT_KEY, false))
        {
            Check();
        }

        if (ItemManager.Spins > 0 || isWheelSpinning)
        {
            SetEnableSpinTimer(false);
        }
        else
        {
            // With no spins, the countdown to the next free spin is shown while that reward is
            // allowed and time remains; otherwise the text shows just "...".
            if (WelrinorSingleton<ItemManager>.Instance.CanRewardSpinWheel() 
                && WelrinorSingleton<WelrinorEventManager>.Instance.GetTimeRemaining(MY_EVENT_KEY).TotalSeconds > 0)
            {
                SetEnableSpinTimer(true);
                nextFreeSpinText.Set(TextStrings.GetFmt(rowIds.ID_WHEEL_FREE_SPIN, WelrinorSingleton<WelrinorEventManager>.Instance.GetTimeRemaining(MY_EVENT_KEY).ToWelrinorString()));
            }
            else
            {
                SetEnableSpinTimer(true);
                nextFreeSpinText.Set("...");
            }
        }

        close.IsInteractable = !isWheelSpinning;
    }

    /// <summary>
    /// A free spin resets buyIndex to 0, so the next bought spin costs the first price again; the
    /// value is persisted at once.
    /// </summary>
    void AddFreeSpin()
    {   
        buyIndex = 0;               
        WelrinorSingleton<ItemManager>.Instance.AddSpin(1, true);
        BuyIndexChanged();
    }
    
    void AddPurchasedSpin()
    {
        buyIndex++;
        WelrinorSingleton<ItemManager>.Instance.AddSpin(1, false);
        BuyIndexChanged();
    }

    int GetSpinPrice()
    {
        // Indexes past the end of the list reuse the last price: with 3 prices, buyIndex 5 uses
        // index 2. The result is scaled by configAdjustFactor and truncated, so a factor of 1.5 on
        // 15 gems gives 22.
        if (buyIndex >= AppConfig.SPIN_WHEEL_COST.Length)
            buyIndex = AppConfig.SPIN_WHEEL_COST.Length - 1;

        return (int)(configAdjustFactor * AppConfig.SPIN_WHEEL_COST[buyIndex]);
    }

    void BuyIndexChanged()
    {
        // Stored in ObscuredPrefs so the price step survives restarts; Check reads it back each
        // time it runs.
        ObscuredPrefs.SetInt(BUY_INDEX_KEY, buyIndex);
    }

    void ReadBuyIndex()
    {
        buyIndex = ObscuredPrefs.GetInt(BUY_INDEX_KEY, 0);
    }

    void SetEnableSpinTimer(bool value)
    {
        nextFreeSpinText.transform.parent.gameObject.SetActive(value);
        spinWheelNotification.SetActive(value);
    }

    public void Show()
    {
        spinUITween.Show(delegate { 
            // The coin display comes in after the tween only when no spins remain.
            if (ItemManager.Spins == 0)
                coinUIObj.Show();
        });
    }

    public void CloseSpinWheel()
    {
        // Forces the wheel's button status off before the coin display and the panel close.
        wheel.ForceButtonStatus(false);
        coinUIObj.CloseDisable();
        spinUITween.CloseDisable();
    }
}
