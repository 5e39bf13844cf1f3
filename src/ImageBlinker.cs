/*
 * Cycles an image through a list of sprites, showing the next one each time the update manager
 * fires, every blinkTime seconds while enabled.
 */
using UnityEngine;
using Welrinor;

public class ImageBlinker : WelrinorImage, IUpdate
{
    const float BLINK_TIME = 0.5f;

    public Sprite[] images;

    public float blinkTime = BLINK_TIME;

    int count;
    int? updateId;

    protected void OnEnable()
    {
        count = 0;
        UpdateBlinkTime(blinkTime);
    }

    public void UpdateBlinkTime(float time)
    {
        blinkTime = time;
        // Deregistering before registering keeps a single repeating registration when the interval
        // changes.
        updateId = WelrinorUpdateManager.DeRegister(updateId);
        updateId = WelrinorUpdateManager.Register(this, blinkTime, true);
    }

    protected void OnDisable()
    {
        updateId = WelrinorUpdateManager.DeRegister(updateId);
    }

    int IncrementCount()
    {
        // The index wraps around: with three sprites it runs 1, 2, 0, 1, so the first frame shown
        // is index 1 because count starts at 0.
        count = (count + 1) % images.Length;
        return count;
    }

    void IUpdate.WelrinorUpdate()
    {
        if (images != null && images.Length > 0)
        {
            Set(images[IncrementCount()]);
        }
    }

    public void CopyFrom(ImageBlinker blinker)
    {
        this.images = blinker.images;
        UpdateBlinkTime(blinker.blinkTime);
    }
}
