/*
 * Runs a free-gift window. Opening resets the boxes and, after the show tween, spawns them one by
 * one and makes them clickable. Choosing a box locks all boxes, and GiveReward disables closing
 * and hands the chosen index to LocalGiftUI. Once the gift is awarded, the other rewards are
 * revealed and the window closes three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

public class FreeGiftUI : MonoBehaviour
{
    [SerializeField]
    private LocalGiftUI localGiftUI;
    [SerializeField]
    private PlaneTweener tween;
    [SerializeField]
    private List<GiftBox> giftBoxes;
    [SerializeField]
    private Button closeButton;
    private bool isOpen = false;
    private bool isCollecting = false;

    private void OnEnable()
    {
        isCollecting = false;
    }

    public void Show()
    {
        isOpen = true;
        CleanState();
        gameObject.SetActive(true);
        tween.Show(() => StartCoroutine(ISpawnGiftBox()));

    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void Close()
    {
        // Stops any spawn or close coroutine before the close tween, so none keeps running against
        // a hidden window.
        OnDisable();
        CleanState();
        tween.CloseDisable();
    }

    public bool Collecting()
    {
        return isCollecting;
    }
    public void OnSelectReward()
    {
        isCollecting = true;
        giftBoxes.ForEach(x => { x.SetInteractable(false); });
    }

    public void GiveReward(int rewardIndex, Vector3 position)
    {
        closeButton.interactable = false;
        localGiftUI.GiveSelectedGift(rewardIndex, position, MyGiftAwarded);
    }

    private void CleanState()
    {
        giftBoxes.ForEach(x => { x.Reset(); });
        closeButton.interactable = true;
    }

    private void MyGiftAwarded()
    {
        // The award callback can arrive after the window was destroyed or hidden, and a coroutine
        // cannot be started then.
        if (this == null || gameObject.activeInHierarchy == false) 
        { 
            return; 
        }

        StartCoroutine(IClose());
    }

    private IEnumerator ISpawnGiftBox()
    {
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < giftBoxes.Count; i++)
        {
            giftBoxes[i].Spawn();
            // Box i gets reward i, so Rewards needs at least as many entries as there are boxes.
            giftBoxes[i].SetReward(i, localGiftUI.Rewards[i]);
            yield return new WaitForSeconds(0.2f);
        }

        giftBoxes.ForEach(x => { x.SetInteractable(true); });
    }

    private IEnumerator IClose()
    {
        giftBoxes.ForEach(x => { x.ShowUncollectedReward(); });
        yield return new WaitForSeconds(3f);

        if (!isOpen)
        {
            yield return null;
        }
        else
        {
            Close();
        }
    }
}
