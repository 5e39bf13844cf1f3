/*
 * Displays one reward chest as a Spine SkeletonGraphic and opens it. SetupReward loads the chest
 * skeleton and loops "Idle", or hides the graphic when given no asset. Opening raises Clicked
 * first, then plays "Claimed" and waits a quarter second. It then gives Reward through GiftManager
 * as a burst from the graphic's parent position, and on completion switches to "Reveal" and runs
 * any callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Google2u;
using Welrinor;
using System.Collections.Generic;
using static GiftManager;
using Spine;

public class TourneyRewardView : MonoBehaviour
{
    public GameObject TintBG;
    public event Action<TourneyRewardView> Clicked = delegate { };
    public SkeletonGraphic skeletonGraphic;

    public List<GiftReward> Reward;

    private bool Collected;
    private int RewardsCounter = 1;

    private void Start()
    {
        TintBG.SetActive(false);
    }

    public void OnClick()
    {
        // Collected guards only this overload, so a chest opens once through it; the overload
        // taking a callback has no such guard.
        if (!Collected)
        {
            Clicked(this);
            GiveChestRewrads();
            Collected = true;
        }
    }

    public void OnClick(Action onRewardRecieved)
    {
        Clicked(this);
        GiveChestRewrads(onRewardRecieved);
    }
    public void SetupReward(SkeletonDataAsset skeletonDataAsset)
    {
        if (skeletonDataAsset == null)
        {
            skeletonGraphic.gameObject.SetActive(false);
            return;
        }

        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        ChooseAnimationToPlay("Idle", true);
    }

    internal void GiveChestRewrads(Action callback = null)
    {
        StartCoroutine(PlayChestOpenAnimation(callback));
    }

    public void ShowEmptyChest()
    {
        ChooseAnimationToPlay("Reveal", false);
    }

    public void OnScaleUpEnd()
    {
        StartCoroutine(PlayChestOpenAnimation());
    }

    private IEnumerator PlayChestOpenAnimation(Action callback = null)
    {
        ChooseAnimationToPlay("Claimed", false);
        yield return new WaitForSeconds(0.25f);
        WelrinorSingleton<GiftManager>.Instance.GiveGiftsInBurst(Reward, skeletonGraphic.transform.parent.position, () => {

            ShowEmptyChest();
            callback?.Invoke();
        });
    }

    private void ChooseAnimationToPlay(string animState, bool loop = false)
    {
        // Unity's overloaded equality makes this != null false once the component is destroyed, so
        // a burst callback that arrives afterwards plays nothing.
        if (this != null && skeletonGraphic != null && skeletonGraphic.AnimationState != null)
        {
            skeletonGraphic.AnimationState.SetAnimation(0, animState, loop);
        }
    }

}
