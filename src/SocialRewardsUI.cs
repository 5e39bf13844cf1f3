/*
 * Singleton panel holding the social reward buttons and one CollectReward button that presents
 * earned rewards. Awake hides the panel and caches its children, inactive ones included. Show sets
 * the reward type, initialises each button for gold or life and tweens the panel in, and the
 * collect button appears only after the tween. RewardUser hands a granted reward to that collect
 * button.
 */
using System;
using UnityEngine;
using Welrinor;

public class SocialRewardsUI : WelrinorSingletonSafe<SocialRewardsUI>
{
    public PlaneTweener myTweener;

    CollectReward rewarderCollectBtn;
    SocialRewardActionButton[] socialButtons;

    /// <summary>
    /// Starts with an empty delegate, so it can be invoked without a null check even when nobody
    /// has subscribed.
    /// </summary>
    public static Action RewardStatusChanged = delegate(){};

    public bool IsRewardPending
    {
        get
        {
            return rewarderCollectBtn.IsRewardPending;
        }
    }

    void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
        myTweener.gameObject.SetActive(false);
        // Cached once, so buttons added later are not initialised by Show.
        socialButtons = GetComponentsInChildren<SocialRewardActionButton>(true);

        rewarderCollectBtn = GetComponentInChildren<CollectReward>(true);
        rewarderCollectBtn.gameObject.SetActive(false);
    }

    public void Show(RewardType type)
    {
        rewarderCollectBtn.SetRewardType(type);

        foreach (var item in socialButtons)
        {
            if (item != null)
            {
                // Reward types other than GOLD and LIFE leave the buttons as they were.
                switch (type)
                {
                    case RewardType.GOLD:
                        item.InitGems();
                        break;

                    case RewardType.LIFE:
                        item.InitLife();
                        break;
                }
            }
        }

        gameObject.SetActive(true);
        myTweener.Show(() =>
        {
            rewarderCollectBtn.Show();
        });
    }

    /// <summary>
    /// Rewards the user from any social stuff
    /// </summary>
    public void RewardUser(WelrinorSocialRewarder.Reward reward, ReasonLabel reason)
    {
        // Some times it can be a null pointer exception!!
        if (this == null || reward == null)
            return;

        rewarderCollectBtn.Show(reward, reason);
    }

    public void Close()
    {
        // Some times it can be a null pointer exception!!
        if (this == null)
            return;

        if (myTweener != null)
            myTweener.Close();

        rewarderCollectBtn.gameObject.SetActive(false);
    }

    public bool IsCollectButtonActive(RewardType rewardType)
    {
        return rewarderCollectBtn.IsRewardPening(rewardType);
    }
}
