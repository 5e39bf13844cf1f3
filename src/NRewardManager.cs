/*
 * Plays chest-opening sequences paid for with Neverland keys and hands out the gifts. Every
 * opening goes through OpenTresaureChest, which loads the silver or gold Spine skeleton, shows the
 * overlay and queues Idle, Claimed and Reveal. It returns a coroutine that waits until the
 * Complete handler clears the shared isOpeningReward flag when Reveal finishes. Show opens silver
 * chests for as long as spending keys succeeds, then at most one gold chest, while OpenSilverChest
 * and OpenGoldChest each run a single opening.
 */
using System.Collections;
using System.Collections.Generic;
using Welrinor;
using Spine;
using Spine.Unity;
using UnityEngine;

public class NRewardManager : WelrinorSingletonScene<NRewardManager>
{
    /// <summary>
    /// Seconds between silver chests; gold gifts are spaced by this minus 1 in Show and minus 0.5
    /// in _OpenGoldChest.
    /// </summary>
    const float GAP_BETWEEN_CHEST_OPENING = 5.0f;
    [SerializeField]
    SkeletonGraphic rewardingChest;

    [SerializeField]
    GameObject rewardOverlay;

    [SerializeField]
    SkeletonDataAsset silverChest;

    [SerializeField]
    SkeletonDataAsset goldChest;

    /// <summary>
    /// True from queuing the chest animations until Reveal completes; OpenBox polls it every frame.
    /// </summary>
    bool isOpeningReward;

    public void StartOpeningChest()
    {
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        // Loops while TrySpendKeys succeeds for the silver cost; each pass opens one chest, gives
        // one gift and waits 5 s before trying again.
        while(WelrinorSingleton<NItemManager>.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, true))
        {
            yield return OpenTresaureChest(silverChest);
            // The gift's callback hides the overlay and closes the chest once the gift is
            // finished.
            WelrinorSingleton<GiftManager>.Instance.GiveGift(GetSilverChestReward(), rewardingChest.transform.position + (Vector3.up * 1.0f), ()=> 
            {
                rewardOverlay.SetActive(false);
                rewardingChest.GetComponent<TweenMe>().CloseDisable();
            });
            yield return new WaitForSeconds(GAP_BETWEEN_CHEST_OPENING);
        }

        if (WelrinorSingleton<NItemManager>.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, false))
        {
            yield return OpenTresaureChest(goldChest);
            var gifts = GetGoldChestRewards();
            // Gifts are taken from the front of the list one by one, with a 4 s pause between them
            // and none after the last.
            while(gifts.Count > 0)
            {
                WelrinorSingleton<GiftManager>.Instance.GiveGift(gifts[0], rewardingChest.transform.position + (Vector3.up * 1.0f));
                gifts.RemoveAt(0);
                if(gifts.Count > 0)
                    yield return new WaitForSeconds(GAP_BETWEEN_CHEST_OPENING - 1.0f);
            }
            // The final wait lets the last gift play out before the overlay closes; the
            // treasure-available flag is cleared only here, after a gold chest.
            yield return new WaitForSeconds(GAP_BETWEEN_CHEST_OPENING);
            rewardOverlay.SetActive(false);
            rewardingChest.GetComponent<TweenMe>().CloseDisable();
            WelrinorSingleton<NeverlandManager>.Instance.IsAnyTreasueAvailable = false;
        }
    }

    public void OpenSilverChest()
    {
        StartCoroutine(_OpenSilverChest());
    }
    public void OpenGoldChest(System.Action<GiftManager.GiftType> callback = null)
    {
        StartCoroutine(_OpenGoldChest(callback));
    }

    IEnumerator _OpenSilverChest()
    {
        if (WelrinorSingleton<NItemManager>.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, true))
        {
            yield return OpenTresaureChest(silverChest);
            WelrinorSingleton<GiftManager>.Instance.GiveGift(GetSilverChestReward(), rewardingChest.transform.position + (Vector3.up * 1.0f), () =>
            {
                rewardOverlay.SetActive(false);
                rewardingChest.GetComponent<TweenMe>().CloseDisable();
            });

            rewardOverlay.SetActive(false);
            rewardingChest.GetComponent<TweenMe>().CloseDisable();
        }
    }

    /// <summary>
    /// Same flow as the gold part of Show, but it passes each gift's type to callback before
    /// removing it and waits 4.5 s between gifts.
    /// </summary>
    IEnumerator _OpenGoldChest(System.Action<GiftManager.GiftType> callback = null)
    {
        if (WelrinorSingleton<NItemManager>.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, false))
        {
            yield return OpenTresaureChest(goldChest);
            var gifts = GetGoldChestRewards();
            while (gifts.Count > 0)
            {
                WelrinorSingleton<GiftManager>.Instance.GiveGift(gifts[0], rewardingChest.transform.position + (Vector3.up *1.0f));
                if (callback != null)
                    callback(gifts[0].type);
                gifts.RemoveAt(0);
                if (gifts.Count > 0)
                    yield return new WaitForSeconds(GAP_BETWEEN_CHEST_OPENING  - 0.5f);
            }
            rewardOverlay.SetActive(false);
            rewardingChest.GetComponent<TweenMe>().CloseDisable();
        }
    }


    GiftManager.GiftReward GetSilverChestReward()
    {
        return WelrinorSingleton<GiftManager>.Instance.GetNeverlandReward(1, ReasonLabel.NeverlandChestSilver);
    }

    /// <summary>
    /// A ticket gift is added first only when the player holds no ticket, so the list has one or
    /// two entries.
    /// </summary>
    List<GiftManager.GiftReward> GetGoldChestRewards()
    {
        var rewardList = new List<GiftManager.GiftReward>();
        if (NItemManager.Ticket < 1)
        {
            rewardList.Add(new GiftManager.GiftReward(GiftManager.GiftType.NEVERLAND_TICKET, 1, ReasonLabel.NeverlandChestGold));
        }
        rewardList.Add(WelrinorSingleton<GiftManager>.Instance.GetNeverlandReward(2, ReasonLabel.NeverlandChestGold));
        return rewardList;
    }

    /// <summary>
    /// Setting a new data asset and re-initialising the SkeletonGraphic changes which chest is
    /// shown. The Complete handler is removed before it is added so that repeated openings never
    /// register it twice. The three animations are chained on track 0 with no delay.
    /// </summary>
    Coroutine OpenTresaureChest(SkeletonDataAsset skeletonDataAsset)
    {
        rewardingChest.skeletonDataAsset = skeletonDataAsset;
        rewardingChest.timeScale = 1.25f;
        rewardingChest.Initialize(false);
        rewardOverlay.SetActive(true);
        rewardingChest.GetComponent<TweenMe>().Show();
        rewardingChest.startingAnimation = string.Empty;
        rewardingChest.AnimationState.Complete -= AnimationState_Complete;
        rewardingChest.AnimationState.Complete += AnimationState_Complete;
        isOpeningReward = true;
        rewardingChest.AnimationState.SetAnimation(0, "Idle", false);
        rewardingChest.AnimationState.AddAnimation(0, "Claimed", false, 0);
        rewardingChest.AnimationState.AddAnimation(0, "Reveal", false, 0);
        return StartCoroutine(OpenBox());
    }

    /// <summary>
    /// Only the final Reveal animation ends the wait in OpenBox.
    /// </summary>
    private void AnimationState_Complete(TrackEntry trackEntry)
    {
        if (trackEntry.animation.name == "Reveal")
        {
            isOpeningReward = false;
        }
    }

    IEnumerator OpenBox()
    {
        yield return new WaitWhile(() => isOpeningReward);
    }
}
