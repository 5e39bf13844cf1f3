/*
 * Runs the wiggle animation only while the active quest is completed but not yet awarded and level
 * 15 or higher is unlocked, checking every update.
 */
using UnityEngine;
using Welrinor;

[RequireComponent(typeof(Animation))]
public class QuestWiggleAnimator : WelrinorUpdater
{
    Animation anim;
    bool isAnimating;

    void Awake()
    {
        anim = GetComponent<Animation>();
        anim.enabled = false;
        isAnimating = false;
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        isAnimating = WelrinorQuestManager.Instance.ActiveQuest.IsCompleted() && 
            !WelrinorQuestManager.Instance.ActiveQuest.IsAwarded &&
            WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 15;
        // Only acts on a change. On stopping, it restores scale 1 and zero rotation so the object
        // is not left mid-wiggle.
        if (isAnimating != anim.enabled)
        {
            anim.enabled = isAnimating;
            if (!isAnimating)
            {
                anim.transform.localScale = Vector3.one;
                anim.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }
}
