/*
 * Drives one reward box in the free gift screen, either picked by the player or revealed
 * automatically. In the picked flow, Reset hides and clears the box, SetReward stores its index
 * and a hidden reward visual, Spawn shows it, OnCollectReward starts the "reveal" animation, and
 * AnimEvent_GiveSelectedReward later hands the reward to freeGiftUI. In the automatic flow,
 * AutoGiftBox stores the callbacks, waits, then sets "reveal_video", and the two video events call
 * the intermediate callback and then the final one.
 */
using DG.Tweening;
using System;
using Welrinor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftBox : MonoBehaviour
{
    [SerializeField] private FreeGiftUI freeGiftUI;
    [SerializeField] private Animator animController;
    [SerializeField] private GameObject rewardObj;
    [SerializeField] private Image rewardImage;
    [SerializeField] private TextMeshProUGUI rewardQuantityText;
    [SerializeField] private Button button;

    /// <summary>
    /// -1 means no reward is assigned; Reset puts it back to -1.
    /// </summary>
    private int myRewardIndex = -1;
    public int MyRewardIndex { get { return myRewardIndex; } }

    private System.Action callback;
    private System.Action intermediateCB;

    private bool collected;

    public void Spawn()
    {
        this.gameObject.SetActive(true);

    }

    public void SetInteractable(bool value)
    {
        button.interactable = value;
    }

    public void ShowUncollectedReward()
    {
        if (collected)
            return;

        // Only boxes the player did not open reveal their contents here, without the flash the
        // picked box uses.
        animController.SetBool("reveal_without_flash", true);
    }

    public void Reset()
    {
        this.gameObject.SetActive(false);

        this.transform.localEulerAngles = Vector3.zero;
        collected = false;
        myRewardIndex = -1;
    }

    public void SetReward(int index, GiftManager.GiftReward giftReward)
    {
        myRewardIndex = index;

        rewardQuantityText.text = giftReward.GetRewardText();
        rewardImage.sprite = WelrinorSingleton<GiftManager>.Instance.GetGiftIcon(giftReward.type);
        rewardObj.SetActive(false);

    }

    public void AutoGiftBox(Sprite rewardSprite, System.Action callback)
    {
        // Cleared here so a callback from an earlier automatic reveal cannot fire; the
        // two-callback overload sets it again after this call returns.
        intermediateCB = null;

        rewardImage.gameObject.SetActive(rewardSprite != null);
        rewardImage.sprite = rewardSprite;

        this.callback = callback;
        Spawn();
        // The coroutine waits 1.25 s before the reveal starts, so the two-callback overload has
        // set intermediateCB long before the video events need it.
        StartCoroutine(AutoGiftBox());
    }

    public void AutoGiftBox(Action callback1, Action callback2)
    {
        // The cast selects the sprite overload, because a bare null would fit both overloads; a
        // null sprite also hides the reward image.
        AutoGiftBox((Sprite)null, callback2);
        intermediateCB = callback1;
    }

    private System.Collections.IEnumerator AutoGiftBox()
    {
        yield return new WaitForSeconds(1.25f); // Visual delay
        animController.SetBool("reveal_video", true);
    }

    public void OnCollectReward()
    {
        // Taps are ignored while the screen is already collecting a reward.
        if (freeGiftUI.Collecting())
            return;

        animController.SetBool("reveal", true);

        freeGiftUI.OnSelectReward();
    }

    /// <summary>
    /// Private and not called in this class, so it is reached only by name, for example from an
    /// animation event.
    /// </summary>
    private void AnimEvent_GiveSelectedReward()
    {
        freeGiftUI.GiveReward(MyRewardIndex, transform.position);
        // Clears the reveal flag, and setting collected makes ShowUncollectedReward skip this box
        // from now on.
        animController.SetBool("reveal", false);
        collected = true;
    }

    private void AnimEvent_ShowUncollectedReward()
    {
        rewardObj.SetActive(true);
    }

    private void AnimEvent_Reveal_VideoShowReward()
    {
        // Runs partway through the video reveal and is null unless the two-callback AutoGiftBox
        // was used.
        if (intermediateCB != null)
        {
            intermediateCB();
        }
    }
    private void AnimEvent_Reveal_VideoFinished()
    {
        if (callback != null)
        {
            callback();
        }
    }
}
