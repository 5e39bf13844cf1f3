/*
 * Toggles the user's bonus-level notification setting and shows the on or off sprite to match it.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class NeverlandNotificationToggleButton : WelrinorButtonInteractable
{
    public Sprite on;
    public Sprite off;

    public Image img;

    bool isOn;

    void Awake()
    {
        // The inherited time field is set before the base Awake runs.
        time = 0.3f;
        base.Awake();

        if (img == null)
        {
            img = GetComponent<Image>();
        }
    }

    void OnEnable()
    {
        base.OnEnable();

        // Shows as on when no user setting exists yet.
        isOn = true;
        if (WelrinorSetting.HasUserSetting)
        {
            isOn = WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn;
        }

        SetSprite();
    }

    protected override void OnClick()
    {
        base.OnClick();

        isOn = !isOn;

        SetSprite();

        // The sprite is updated before the setting is written.
        WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn = isOn;
    }

    void SetSprite()
    {
        img.sprite = isOn ? on : off;
    }
}
