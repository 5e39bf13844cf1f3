/*
 * Map button that opens the spin wheel and loads its prefab on first use. It stays locked, with
 * lock materials and a disabled button, until level 15 is unlocked, unless AppConfig.TEST is set.
 * Once unlocked, it may grant the daily free spin and rotates its background while the player
 * holds spins, updating on SpinsChanged.
 */
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelButton : CancelAutoPlayButton
{
    public Transform parent;

    [SerializeField] RotatingBackground rotatingAnim;
    [SerializeField] Material unlockMaterial;
    [SerializeField] Material lockMaterial;
    SpinWheelUI spinWheelUI;
    string resourceName = "SpinWheelUI";

    void OnEnable()
    {
        base.OnEnable();
        bool isLocked = !AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 15;
        List<Image> images = new List<Image>(GetComponentsInChildren<Image>(true));
        // Adds the root Image too; the null check below covers a root without one.
        images.Add(GetComponent<Image>());

        images.ForEach(delegate(Image x) {
            if (x != null)
                x.material = isLocked ? lockMaterial : unlockMaterial;
        });

        rotatingAnim.enabled = !isLocked && ItemManager.Spins > 0;
        button.enabled = !isLocked;

        if (isLocked)
        {
            // do not do anything
            return;
        }

        CheckAddSpin();

        // Removed before adding so that repeated enables keep a single subscription; OnDisable
        // removes it.
        ItemManager.SpinsChanged -= Check;
        ItemManager.SpinsChanged += Check;

        Check();
    }

    void OnDisable()
    {
        base.OnDisable();
        ItemManager.SpinsChanged -= Check;
    }

    /// <summary>
    /// Shares SpinWheelUI's event key, so whichever of the two finds the event ready first re-arms
    /// it for 24 hours and grants the single free spin.
    /// </summary>
    void CheckAddSpin()
    {
        if (WelrinorSingleton<ItemManager>.Instance.CanRewardSpinWheel() &&
            WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(SpinWheelUI.MY_EVENT_KEY, true))
        {
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(SpinWheelUI.MY_EVENT_KEY, 24);

            WelrinorSingleton<ItemManager>.Instance.AddSpin(1, true);
        }
    }

    void Check()
    {
        rotatingAnim.enabled = ItemManager.Spins > 0;

        // A stopped background is reset to zero rotation.
        if (!rotatingAnim.enabled)
            rotatingAnim.transform.localEulerAngles = Vector3.zero;
    }

    protected override void OnClick()
    {
        float delay = 0;
        base.OnClick();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapSpinWheel");
        ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("SpinWheel", "MapButton");

        if (spinWheelUI == null)
        {
            GameObject obj = Instantiate(Resources.Load(resourceName)) as GameObject ;
            obj.name = resourceName;
            obj.transform.SetParent(parent, false);
            obj.SetActive(false);
            spinWheelUI = obj.GetComponent<SpinWheelUI>();

            // delaying load at the first time to show pressed effect
            delay = 0.25f; // delayed at least 2 frames
        }

        // On later clicks the delay is 0, so the cached panel shows at once.
        LeanTween.delayedCall(gameObject, delay, ()=>{
            spinWheelUI.Show();
        });
    }
}
