/*
 * Chooses the level-up purchase id by lifetime spend each time it is enabled: nothing spent gives
 * LEVELUP_1, up to 10 gives LEVELUP_2 and more gives LEVELUP_5. The chosen id is then handed to
 * SetBillingId.
 */
using UnityEngine;
using Welrinor;

public class LevelUpShop : InAppItem
{
    void OnEnable()
    {
        // The base setup runs before the id is chosen.
        base.OnEnable();

        Debug.LogError(" Is this being used anywhere?");
        string billingId = BillingManager.Ids.LEVELUP_1;

        if (Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.GetDollarsInAppPurchase() == 0)
        {
            billingId = BillingManager.Ids.LEVELUP_1;
        }
        else if (Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 10)
        {
            billingId = BillingManager.Ids.LEVELUP_2;
        }
        else
        {
            billingId = BillingManager.Ids.LEVELUP_5;
        }

        SetBillingId(billingId);
    }
}
