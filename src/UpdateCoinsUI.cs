/*
 * Shows the coin balance from CoinManager in a WelrinorText and animates it toward each new
 * balance over one second. While enabled it listens to NumCoinsChanged, and it also refreshes once
 * on enable. currentCoins holds the last target, which is where the next count starts.
 */
using System;
using Welrinor;
using UnityEngine;

public class UpdateCoinsUI : MonoBehaviour
{
    public enum Type
    {
        NONE,
        GOLD,
        DIAMOND
    }

    public Type myType;
    public WelrinorText uiText;

    BaseCoinManager coinManager;
    int currentCoins;

    const float SCORE_ANIM_TIME = 1;

    void Awake()
    {
        if (uiText == null)
        {
            uiText = gameObject.GetComponent<WelrinorText>();
        }

        if (uiText == null)
        {
            WelrinorLog.Error(gameObject.name + " : uiText is null in UpdateCoinsUI.");
        }

        coinManager = CoinManager.Instance;

        currentCoins = coinManager.GetCoins();
    }

    void OnEnable()
    {
        HandleNumCoinsChanged();
        if (coinManager != null)
        {
            coinManager.NumCoinsChanged += HandleNumCoinsChanged;
        }
        else
        {
            WelrinorLog.Error("CoinManager is null in UpdateCoinsUI.");
        }
    }

    void OnDisable()
    {
        if (coinManager != null)
        {
            coinManager.NumCoinsChanged -= HandleNumCoinsChanged;
        }
    }

    void HandleNumCoinsChanged()
    {
        // Unity compares destroyed objects equal to null, so an event that arrives after this
        // component is destroyed does nothing.
        if (this != null && coinManager != null)
        {
            SetValue(coinManager.GetCoins());
        }
    }

    void SetValue(int value)
    {
        if (uiText != null)
        {
            // Cancel, then snap to the last target: a count from 100 to 150 that is interrupted by
            // 180 restarts at 150.
            LeanTween.cancel(uiText.gameObject);
            uiText.Set(WelrinorStringLib.getNumberString(currentCoins));

            LeanTween
                .value(uiText.gameObject, val => uiText.Set(WelrinorStringLib.getNumberString((long)val)), currentCoins, value, SCORE_ANIM_TIME)
                .setEase(LeanTweenType.linear);
            currentCoins = value;
        }
    }
}
