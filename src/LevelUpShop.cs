using UnityEngine;

public class LevelUpShop : InAppItem
{
    void OnEnable()
    {
        base.OnEnable();

        Debug.LogError(" Is this being used anywhere?");
        string billingId = ChinaSKUs.LevelUp1;

        if (Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.GetDollarsInAppPurchase() == 0)
        {
            billingId = ChinaSKUs.LevelUp1;
        }
        else if (Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 10)
        {
            billingId = ChinaSKUs.LevelUp2;
        }
        else
        {
            billingId = ChinaSKUs.LevelUp5;
        }

        SetBillingId(billingId);
    }
}
