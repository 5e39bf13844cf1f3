/*
 * Drives one social reward button: it shows the quantity and icon of the reward for its
 * RewardAction and either turns itself on or greys itself out according to availability. InitGems
 * and InitLife choose a gold or a life reward. Life mode also listens to ItemManager.LifeChanged
 * so the quantity follows the current lives, and isLifeEventAdded tracks that subscription. Check
 * redraws the button and runs on RewardStatusChanged, on rewarded video loads for WATCH_VIDEO, and
 * after clicks; it does nothing until an Init method has set reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class SocialRewardActionButton : WelrinorButtonInteractable
{
    [SerializeField] Material grayscale;
    [SerializeField] GameObject parentButton;
    [SerializeField] GameObject rewardButton;
    [SerializeField] GameObject rewardImage;
    [SerializeField] GameObject tickObj;
    [SerializeField] Material activeMat;
    [SerializeField] Material deactiveMat;

    public WelrinorText rewardQuantity;
    public Image rewardImg;
    public RewardAction action;
    public bool isLifeEventAdded;

    WelrinorSocialRewarder.Reward reward;

    void Awake()
    {
        base.Awake();

        SocialRewardsUI.RewardStatusChanged -= Check; //Avoid multiple calls if
        SocialRewardsUI.RewardStatusChanged += Check;

        if(action == RewardAction.WATCH_VIDEO)
        {
            GoogleMobileAd.OnRewardedVideoLoaded -= Check; //Avoid multiple calls if
            GoogleMobileAd.OnRewardedVideoLoaded += Check;
        }
    }

    /// <summary>
    /// Static events outlive this button, so each subscription made in Awake or InitLife is removed
    /// here.
    /// </summary>
    void OnDestroy()
    {
        SocialRewardsUI.RewardStatusChanged -= Check;

        if(action == RewardAction.WATCH_VIDEO)
        {
            GoogleMobileAd.OnRewardedVideoLoaded -= Check;
        }
        
        if(isLifeEventAdded)
        {
            ItemManager.LifeChanged -= OnLifeChanged;
            isLifeEventAdded = false;
        }
    }

    public void InitGems()
    {
        reward = new WelrinorSocialRewarder.Reward(RewardType.GOLD, WelrinorSingleton<WelrinorSocialRewarder>.Instance.GetCoinReward(action));
        rewardImg.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.inAppItems.goldIcon;
        Check();
        
        //If, it is in life menu then remove the event.
        if(isLifeEventAdded)
        {
            ItemManager.LifeChanged -= OnLifeChanged;
            isLifeEventAdded = false;
        }
    }
    
    /// <summary>
    /// The flag keeps a single LifeChanged subscription across repeated calls, and OnLifeChanged
    /// then runs at once so reward is set before the first Check.
    /// </summary>
    public void InitLife()
    {
        if(!isLifeEventAdded)
        {
            ItemManager.LifeChanged -= OnLifeChanged;
            ItemManager.LifeChanged += OnLifeChanged;
            isLifeEventAdded = true;
        }                

        OnLifeChanged();
    }
    
    void OnLifeChanged()
    {
        // Rebuilt on each life change because the WATCH_VIDEO amount depends on the current life
        // count.
        reward = new WelrinorSocialRewarder.Reward(RewardType.LIFE, MyLifeRewards());
        rewardImg.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.itemSprites.life;
        Check();
    }

    void Check()
    {
        // Some times it can be a null pointer exception!!
        if (this == null || reward == null || !WelrinorSingleton<WelrinorSocialRewarder>.HasInstance)
            return;

        rewardImg.gameObject.SetActive(true);
        tickObj.SetActive(false);

        // The button is enabled only when all three hold: the action is available, the quantity is
        // above zero and SocialRewardsUI has no pending reward. Otherwise the Button component is
        // disabled and grayscale materials are applied; a null material restores the default look.
        if (WelrinorSingleton<WelrinorSocialRewarder>.Instance.IsAvailable(action) && reward.quantity > 0 && !WelrinorSingletonSafe<SocialRewardsUI>.Instance.IsRewardPending)
        {
            parentButton.GetComponent<Button>().enabled = true;
            rewardButton.GetComponent<Image>().material = null;
            rewardImage.GetComponent<Image>().material = null;
            rewardQuantity.GetComponent<TMPro.TextMeshProUGUI>().fontSharedMaterial = activeMat;
        }
        else
        {
            parentButton.GetComponent<Button>().enabled = false;
            rewardButton.GetComponent<Image>().material = grayscale;
            rewardImage.GetComponent<Image>().material = grayscale;
            rewardQuantity.GetComponent<TMPro.TextMeshProUGUI>().fontSharedMaterial = deactiveMat;
        }

        rewardQuantity.Set(WelrinorStringLib.getNumberString(reward.quantity,false));

        // A Facebook login that has already granted friends permissions shows the tick and the
        // collected text in place of the icon and quantity, whichever branch ran above.
        if (action == RewardAction.FB_LOGIN && WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions)
        {
            rewardImg.gameObject.SetActive(false);
            tickObj.SetActive(true);

            rewardQuantity.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_COLLECTED));
        }

        rewardQuantity.gameObject.SetActive(true);
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (WelrinorSingleton<WelrinorReachability>.Instance.IsOffline)
        {
            WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_NO_INTERNET), "Frozen Pop", null, true, null);
        }
        else 
        {
            WelrinorSingleton<WelrinorSocialRewarder>.Instance.Act(action, reward);

            // WATCH_VIDEO is not redrawn here; its button is refreshed by the subscribed events.
            if (action != RewardAction.WATCH_VIDEO)
            {
                this.Check();    
            }
        }
    }

    /// <summary>
    /// FB_LOGIN gives 6 lives, and invites and posts give 2. WATCH_VIDEO gives 1 only once
    /// MaxLevelUnlocked reaches LIFE_REWARDED_VIDEO and lives are exactly 0. With 2 lives it gives
    /// 0, which makes Check grey the button.
    /// </summary>
    int MyLifeRewards()
    {
        switch (action)
        {
            case RewardAction.FB_LOGIN:
                return 6;
                
            case RewardAction.FB_INVITE:
            case RewardAction.FB_POST:
            case RewardAction.TWITTER_POST:
                return 2;

            case RewardAction.WATCH_VIDEO:
                return WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= UnlockManager.LIFE_REWARDED_VIDEO && ItemManager.Lifes == 0?1:0;
        }

        return 0;
    }
}
