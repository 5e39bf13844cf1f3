/*
 * Keeps a footer label showing the largest active in-app bonus sale as "+{sale}% {localized label}
 * {time left}". While the purchase client is disconnected, it shows a prompt to enable purchases
 * instead. The sale is looked up only in OnEnable, so a sale added while the footer is visible
 * shows only after it is disabled and enabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class SaleFooter : WelrinorUpdater
{
	WelrinorText saleFooterText;
	DailySale.SaleInfo topSale;

	const string format = "+{0}% {1} {2}";
	public SaleFooter()
	{

	}

    public static string GetInAppSaleMessage(DailySale.SaleInfo sale)
    {
        if (sale != null && sale.IsActive() )
        {
            return string.Format(format, sale.sale, TextStrings.Get(Google2u.Localization.rowIds.ID_SALE_FOOTER), sale.TimeRemaining().ToWelrinorString());
        }
        // Reached for a null sale or one whose window has ended, so an expiring sale switches the
        // footer to the buy prompt.
        return TextStrings.Get(Google2u.Localization.rowIds.ID_BUY_BIG);
    }

    void Awake()
    {
        saleFooterText = GetComponentInChildren<WelrinorText>();
    }

    void OnEnable()
    {
        base.OnEnable();
        topSale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();
        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            saleFooterText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_ENABLE_IAP));
            return;
        }

        saleFooterText.Set(GetInAppSaleMessage(topSale));
    }


}
