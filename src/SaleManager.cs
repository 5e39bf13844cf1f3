/*
 * Creates in-app bonus sales, keeps them in the shared DailySale list and saves them in obscured
 * prefs. Initialize may roll a short sale for right now, then re-adds saved sales. RefreshPause
 * reruns it when the session is not a continued one, and every config update rolls again.
 * GetFutureSales builds scheduled sales and saves them together with the restored ones. The IAP
 * queries read the largest active sale back from DailySale.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class SaleManager : WelrinorSingleton<SaleManager>
{
    public static Action ActiveSalesUpdated = delegate { };

    const string PP_SALE_KEY = "SaleManagerSales";
    const float SCHEDULE_FUTURE_NOTIFICATIONS_DELAY = 10.0f;
    const string LastNowSaleKey = "LastSale";

    List<DailySale.SaleInfo> localActiveSales = new List<DailySale.SaleInfo>();

    public void Initialize()
    {
        // Removing before adding keeps a single subscription when Initialize runs again from
        // RefreshPause.
        ValbeNex.ValbeNexConfigManager.ConfigUpdated -= CreateNowSales;
        ValbeNex.ValbeNexConfigManager.ConfigUpdated += CreateNowSales;

        CreateNowSales();

        string jsonStr = ObscuredPrefs.GetString(PP_SALE_KEY, string.Empty);
        // Only saved sales that are still active go back into DailySale and localActiveSales.
        // Listeners are told only when something was saved.
        if (!string.IsNullOrEmpty(jsonStr))
        {
            List<DailySale.SaleInfo> list = WelrinorJsonConvert.Deserialize<List<DailySale.SaleInfo>>(jsonStr);
            localActiveSales.Clear();
            if (list != null)
            {
                foreach (DailySale.SaleInfo sale in list)
                {
                    if (DailySale.AddActive(sale))
                    {
                        localActiveSales.Add(sale);
                    }
                }
            }
            ActiveSalesUpdated();
        }


    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        if (!LocalAnalytics.Instance.IsContinuedSession)
        {
            Initialize();
        }
    }

    void CreateNowSales()
    {
        bool isDebug = AppConfig.TEST;

        // A new sale needs a 75% roll and more than 12 hours since SaleViewed last stamped
        // LastNowSaleKey; test builds skip both checks.
        if ((WelrinorRandom.getRandomWeightageBool(75.0f) && DateTime.UtcNow.Subtract(WelrinorPlayerPrefs.GetDate(LastNowSaleKey, DateTime.MinValue)).TotalHours > 12) || isDebug)
        {
            float saleValue = ValbeNex.ValbeNexConfig.SALE_MULTIPLIER * WelrinorRandom.pickRandom(5.0f, 7.0f, 9.0f, 11.0f);
            // Starting a minute in the past makes the sale active at once. It is never added to
            // localActiveSales, so GetFutureSales does not save it.
            DailySale.SaleInfo sale = new DailySale.SaleInfo(saleValue, DailySale.SaleInfo.Type.IN_APP_BONUS, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(WelrinorRandom.pickRandom(20, 30, 30, 60)));
            DailySale.AddActive(sale);
        }
    }

    public List<DailySale.SaleInfo> GetFutureSales(int[] gapHours)
    {
        List<DailySale.SaleInfo> sales = new List<DailySale.SaleInfo>();

        float multiplier = 1.0f;
        int hourDuration = 6;

        foreach (var hour in gapHours)
        {
            // Each later entry grows by 1.5 times. With gaps {2, 24}, the first sale starts 2
            // hours ahead and runs 6 hours, and the second runs 9. The int casts drop fractions,
            // so a third runs 2.25 × 6 → 13 hours.
            sales.Add(new DailySale.SaleInfo((int)WelrinorRandom.pickRandom(multiplier * 5, multiplier * SCHEDULE_FUTURE_NOTIFICATIONS_DELAY), DailySale.SaleInfo.Type.IN_APP_BONUS, DateTime.UtcNow.AddHours(hour), (int)(multiplier * hourDuration)));
            multiplier *= 1.5f;
        }
        List<DailySale.SaleInfo> salesToNotify = new List<DailySale.SaleInfo>(sales);
        salesToNotify.AddRange(localActiveSales);

        // The next Initialize re-adds whichever of these saved sales are active by then.
        ObscuredPrefs.SetString(PP_SALE_KEY, WelrinorJsonConvert.Serialize(salesToNotify));

        return sales;
    }

    public void SaleViewed()
    {
        if (IsIAPSaleOn)
        {
            // This stamp starts the 12-hour wait that CreateNowSales checks.
            WelrinorPlayerPrefs.SetDate(LastNowSaleKey, DateTime.UtcNow);
        }
    }


    public int GetIAPSale()
    {
        return (int)DailySale.GetMaxSaleValue(DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

    public bool IsIAPSaleOn
    {
        get { return GetIAPSale() > 0; }
    }

    public DailySale.SaleInfo GetIAPSaleInfo()
    {
        return DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

}
