/*
 * Toggles the spin-wheel notification setting: the sprite shows the stored value, and each click
 * flips it and writes it back to the user setting.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelNotificationToggleButton : WelrinorButtonInteractable
{
    public Sprite on;
    public Sprite off;
    public Image img;
    private bool isOn;
    private void Awake()
    {
        // Set before base.Awake, so the base class already has this value during its own Awake.
        time = 0.3f;
        base.Awake();
        if(img == null)
        {
            img = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        base.OnEnable();
        // Defaults to on when no user setting exists yet.
        isOn = true;
        if (WelrinorSetting.HasUserSetting)
        {
            isOn = WelrinorSingleton<WelrinorSetting>.Instance.userSetting.spinNotificationOn;
        }
        SetSprite();
    }

    protected override void OnClick()
    {
        base.OnClick();
        isOn = !isOn;
        SetSprite();
        WelrinorSingleton<WelrinorSetting>.Instance.userSetting.spinNotificationOn = isOn;
    }

    private void SetSprite()
    {
        img.sprite = isOn ? on : off;
    }
}
