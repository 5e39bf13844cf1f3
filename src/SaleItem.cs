/*
 * Shows a percentage badge that counts up to the current sale value with a LeanTween value tween,
 * and hides itself when no in-app sale is on. SetSale is the entry point, and oldValue is where
 * the next count-up starts.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class SaleItem : MonoBehaviour
{
    WelrinorText text;

    int oldValue;
    int? tweenId;

    public SaleItem()
    {

    }

    public void SetSale(int value)
    {
        if (!CheckVisibility(value))
        {
            gameObject.SetActive(false);
            return;
        }

        if (text == null)
        {
            text = GetComponentInChildren<WelrinorText>(true);
        }
        // A badge that was hidden restarts its count from 0, not from the last value it showed.
        if (!gameObject.activeInHierarchy)
        {
            oldValue = 0;
            SetTextVal(0);
        }
        if (value > 0)
        {
            gameObject.SetActive(true);
            RefreshCounter(oldValue, value);
        }
        oldValue = value;
    }


    float GetTime(int startValue, int newVal)
    {
        // Counts 25 percentage points per second, capped at half a second: 0 to 10 takes 0.4 s,
        // and 0 to 20 takes 0.5 s.
        return Mathf.Min(0.5f, (((float)newVal - startValue) / 25.0f));
    }

    void SetTextVal(float val)
    {
        text.Set(((int)val).getNumberString(true) + "%");
    }


    void RefreshCounter(int startValue, int newValue)
    {
        if (this == null)
        {
            return;
        }
        if (tweenId != null)
            LeanTween.cancel((int)tweenId);

        tweenId = LeanTween.value(gameObject, SetTextVal, startValue, newValue, GetTime(startValue, newValue)).setUseEstimatedTime(true).id;
    }

    bool CheckVisibility(int value)
    {
        return value > 0 && SaleManager.HasInstance && SaleManager.Instance.IsIAPSaleOn;
    }

}
