/*
 * Cycles a preview through unlocked characters, switching every two seconds through ThemeUI.
 * Refresh() collects the unlocked themes, requests their skeleton data and shows the first one.
 * WelrinorUpdate then calls Toggle whenever more than DELTA_SWITCH seconds have passed since the
 * last switch. The array overload only prepares the display items and resets the cycle; it leaves
 * the character list as it was.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Welrinor;

public class RandomCharacterThemeDisplay : WelrinorUpdater
{
    List<CharacterTheme> displayCharacters = new List<CharacterTheme>();
    List<CharacterThemeDisplayItem> displayItems = new List<CharacterThemeDisplayItem>();

    bool isFirst;

    const float DELTA_SWITCH = 2.0f;
    /// <summary>
    /// Starting at -3 makes the first update switch at once.
    /// </summary>
    float lastSwitch = -3.0f;
    int index;

    public void Refresh(CharacterThemeDisplayItem[] mycharacters)
    {
        displayItems.Clear();
        foreach (var c in mycharacters)
        {
            if (c != null)
            {
                // Only items that are unlocked and IsSpecific are positioned and kept.
                if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(c.me) && c.me.IsSpecific())
                {
                    c.SetCharacterPositionAndScale(true);
                    displayItems.Add(c);
                }
            }
        }

        index = 0;
        isFirst = true;
        this.gameObject.SetActive(true);
    }

    public void Refresh()
    {
        displayCharacters.Clear();

        foreach (CharacterTheme type in Enum.GetValues(typeof(CharacterTheme)))
        {
            // None, Random and PlrCharacter_8 are never listed.
            if (type == CharacterTheme.None || type == CharacterTheme.Random || 
                type == CharacterTheme.PlrCharacter_8)
            {
                continue;
            }

            if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(type))
            {
                // Skeleton data is requested for each listed theme before it can be displayed.
                WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(type);
                displayCharacters.Add(type);
            }
        }

        WelrinorSingletonSafe<ThemeUI>.Instance.SetUnlockedCharacter(displayCharacters[0], true); //true because we want one character to be preload to get accurate size
        index = 0;
        isFirst = true;
        // Set to -3, so Time.time minus this exceeds 2 and the first update switches straight
        // away.
        lastSwitch = -DELTA_SWITCH - 1.0f;
        this.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        base.OnDisable();

        // Prepared display items are hidden when the rotator is disabled.
        for (int i = 0; i < displayItems.Count; i++)
        {
            displayItems[i].gameObject.SetActive(false);
        }
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        if (Time.time - lastSwitch > DELTA_SWITCH)
        {
            Toggle();
        }
    }

    void Toggle()
    {
        // With zero or one character nothing rotates and the current preview stays.
        if (this == null || displayCharacters.Count <= 1)
        {
            return;
        }

        lastSwitch = Time.time;
        // The preload flag is passed only on the very first call, at index 0. The index wraps, so
        // with 3 characters the order is 0, 1, 2, 0.
        WelrinorSingletonSafe<ThemeUI>.Instance.SetUnlockedCharacter(displayCharacters[index], isFirst && index == 0);
        index = (index + 1) % displayCharacters.Count;

        if (isFirst)
        {
            isFirst = false;
        }
    }
}
