/*
 * Moves the level-up price between four tiers. Enough purchases raise it one tier, enough showings
 * without a purchase lower it one tier, and each move clears both counters and recomputes the
 * thresholds. Initialize must run before GetLevelUpSku, since both thresholds start at 0 and would
 * otherwise drop the tier on every call.
 */
using UnityEngine;
using DG.Tweening;
using Welrinor;

public class LevelUpPriceManager : WelrinorSingleton<LevelUpPriceManager>
{
    public class LevelUpPriceData 
    {
        public int priceIndex
        {
            get;
            set;
        }

        public int purchasedCount
        {
            get;
            set;
        }

        public int shownWithoutPurchaseCount
        {
            get;
            set;
        }
    }

    private const string PP_LevelUpPriceManager_Data = "PP_LevelUpPriceManager_Data";
    int increaseThreshold = 0;
    int decreaseThreshold = 0;

    LevelUpPriceData data = new LevelUpPriceData();

    public void Initialize()
    {
        data = WelrinorJsonConvert.DeserializeObscuredPrefs<LevelUpPriceData>(PP_LevelUpPriceManager_Data, data);
        increaseThreshold = GetIncreaseThreshold();
        decreaseThreshold = GetDecreaseThreshold();
    }

    protected override void Save()
    {
        base.Save();
        WelrinorJsonConvert.SerializeObscuredPrefs(PP_LevelUpPriceManager_Data, data);
    }

    /// <summary>
    /// Index 0 or below maps to "LevelUp1", 1 to "LevelUp2", 2 to "LevelUp5", and 3 or more to
    /// "LevelUp10".
    /// </summary>
    static string GetSkuFromIndex (int index)
    {
         if (index <= 0)
        {
            return "LevelUp1";
        }
         else if (index == 1)
        {
            return "LevelUp2";
        }
         else if (index == 2)
        {
            return "LevelUp5";
        }
         return "LevelUp10";
     }

    public string  GetLevelUpSku()
    {
        // Counted at each request. At tier 2, the fifth request without a purchase drops to tier 1
        // and returns "LevelUp2".
        data.shownWithoutPurchaseCount++;

        if (data.shownWithoutPurchaseCount >= decreaseThreshold)
        {
            data.priceIndex--;
            Reset();
        }

        return GetSkuFromIndex(data.priceIndex);
    }

    public void LevelUpPurchased()
    {
        data.purchasedCount++;
        // A purchase restarts the count of showings without a purchase.
        data.shownWithoutPurchaseCount = 0;

        if (data.purchasedCount >= increaseThreshold)
        {
            data.priceIndex++;
            Reset();
        }
    }

    /// <summary>
    /// Lower tiers need fewer purchases to rise: 1 at tier 0, 2 at tier 1 and 5 above.
    /// </summary>
    int  GetIncreaseThreshold()
    {
        if (data.priceIndex <= 0)
        {
            return 1;
        }
        else if (data.priceIndex == 1)
        {
            return 2;
        }

        return 5;
    }

    /// <summary>
    /// Higher tiers drop sooner: after 2 showings without a purchase at tier 3, 5 at tier 2 and 10
    /// below.
    /// </summary>
    int GetDecreaseThreshold ()
    {
        if (data.priceIndex >= 3)
        {
            return 2;
        }
        else if (data.priceIndex == 2)
        {
            return 5;
        }

        return 10;
    }

    void Reset ()
    {
        // Clamped here so a drop below 0 or a rise past 3 stays in range.
        data.priceIndex = Mathf.Clamp(data.priceIndex, 0, 3);
        data.purchasedCount = 0;
        data.shownWithoutPurchaseCount = 0;

        decreaseThreshold = GetDecreaseThreshold();
        increaseThreshold = GetIncreaseThreshold();
    }

}
