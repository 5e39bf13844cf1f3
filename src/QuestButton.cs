/*
 * Map button that opens the quest UI and is locked until level 15 is unlocked, unless
 * AppConfig.TEST is set. The first click loads the quest UI from Resources under parent and keeps
 * it; later clicks reuse that instance.
 */
using UnityEngine;
using SEng;
using UnityEngine.UI;
using Welrinor;
using System.Collections.Generic;

public class QuestButton : CancelAutoPlayButton
{
    public Transform parent;

    private string resourceName = "WelrinorQuestUI";
    private WelrinorQuestUI questUI;
    [SerializeField] private Material unlockMaterial;
    [SerializeField] private Material lockMaterial;

    protected void OnEnable()
    {
        base.OnEnable();
        // The lock state is recomputed on every enable.
        bool isLocked = !AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 15;
        List<Image> images = new List<Image>(GetComponentsInChildren<Image>(true));
        // This object's own Image may be missing, so the null check in the loop below covers it.
        images.Add(GetComponent<Image>());

        images.ForEach(x =>
        {
            if (x != null)
            {
                // Children are searched including inactive ones, so hidden images also get the
                // lock or unlock material.
                x.material = isLocked ? lockMaterial : unlockMaterial;
            }
        });

        // A locked button keeps showing but its Button component is disabled.
        button.enabled = isLocked == false;
    }

    protected override void OnClick()
    {
        float delay = 0f;

        base.OnClick();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapQuest");
        ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("Quest", "MapButton");
        if (questUI == null)
        {
            GameObject missionUIPrefab = (Instantiate(Resources.Load(resourceName)) as GameObject);
            missionUIPrefab.name = resourceName;
            missionUIPrefab.transform.SetParent(parent, false);
            missionUIPrefab.SetActive(false);
            questUI = missionUIPrefab.GetComponent<WelrinorQuestUI>();
            // A freshly created UI waits 0.25 s before activation; a reused one is activated after
            // a zero-delay call.
            delay = 0.25f;
        }

        LeanTween.delayedCall(gameObject, delay, () =>
        {
            questUI.gameObject.SetActive(true);
        });
    }
}
