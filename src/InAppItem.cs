/*
 * Shows one shop product as a button: it displays the store price, gold count and icon, and buys
 * the product on click. It refreshes when enabled, when its product ID is set, and when the
 * billing service connects. Each refresh schedules a delayed check that, while an in-app sale
 * runs, shows the original count and animates the count up to the sale amount. The pending tween
 * ID is shared by Refresh, ShowIAPSale and OnDisable, so only one delayed check is pending at a
 * time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Button))]
public class InAppItem : WelrinorButtonInteractable
{
	public string productId;
	
	public TextMeshProUGUI price;
	
	public TextMeshProUGUI count;
	
	public TextMeshProUGUI preSaleCount;

    public Image icon;
	
	public SaleItem hangerDiscount;

	/// <summary>
	/// Holds the pending delayed-call ID, or null when none is scheduled.
	/// </summary>
	private int? tweenId;

	protected new void Awake()
	{
		base.Awake ();
		time = 7;
	}

	public void SetBillingId(string id)
	{
		productId = id;
		Refresh();
	}
    protected void OnEnable()
    {
		base.OnEnable();
		// The handler is removed before it is added so that repeated enables never subscribe it
		// twice.
		UM_InAppPurchaseManager.Client.OnServiceConnected -= BillingInited;
		UM_InAppPurchaseManager.Client.OnServiceConnected += BillingInited;
		Refresh();
		hangerDiscount.gameObject.SetActive(false);
    }

	protected void OnDisable()
	{
		base.OnDisable();
		UM_InAppPurchaseManager.Client.OnServiceConnected -= BillingInited;
		if (tweenId != null) 
			LeanTween.cancel(tweenId.Value);
	}

	void BillingInited(UM_BillingConnectionResult res)
	{
		Refresh();
	}
	
	/// <summary>
	/// The purchase goes straight to BillingManager only when billing is connected. Otherwise
	/// ShowEnableBilling has already shown its prompt.
	/// </summary>
	protected override void OnClick()
	{
		base.OnClick();

		WelrinorLog.Info("Buying item: " + productId);
		
		if( BuyDialog.Instance.ShowEnableBilling() == false)
		{
			string source = "Shop";
			if(!string.IsNullOrEmpty(ShopUI.Instance.ShopSource)) source = ShopUI.Instance.ShopSource;
				BillingManager.Instance.Purchase(productId, source);
		}
	}
	
	/// <summary>
	/// The equality check against null catches a Unity object that is destroyed but still
	/// referenced, for example by the billing callback.
	/// </summary>
	void Refresh()
	{
		// Deleted object in add animation
		if(this == null) return;

		preSaleCount.transform.parent.gameObject.SetActive(false);

		// Shows the generic buy label until the store is connected and returns a non-empty price.
		price.text = TextStrings.Get(Google2u.Localization.rowIds.ID_BUY);
        icon.sprite = BuyDialog.Instance.GetItemIcon(productId);

		if (UM_InAppPurchaseManager.Client.IsConnected)
		{
            UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId);
            if (product != null)
            {
                if (product.LocalizedPrice != null && product.LocalizedPrice.Length > 0)
                {
                    price.text = product.LocalizedPrice.Normalize(System.Text.NormalizationForm.FormKC);
                }
            }
		}

		if (BillingManager.HasInstance && count != null)
		{
			count.text = BillingManager.Instance.GetOrigRewardNumber(productId).Gold.ToString();
		}
		
		if (tweenId != null) LeanTween.cancel(tweenId.Value);
		// Estimated time keeps the one-second delay independent of Time.timeScale.
		tweenId = LeanTween.delayedCall(1.0f, ShowIAPSale).setUseEstimatedTime(true).id;
	}

	void ActivateHangers()
	{
		if (hangerDiscount != null)
		{
			// Passes true to the discount lookup, whereas ShowIAPSale passes false.
			hangerDiscount.SetSale(BillingManager.Instance.GetDiscountPercentage(productId, true));
		}
	}
	
	public void ShowIAPSale()
	{
		tweenId = null;
		if (this == null) return;
		int sale = SaleManager.Instance.GetIAPSale();
		if (sale > 0)
		{
			if (hangerDiscount != null)
			{
				hangerDiscount.SetSale(BillingManager.Instance.GetDiscountPercentage(productId, false));
			}
			int gems = BillingManager.Instance.GetRewardNumber(productId, false).Gold;
			int orig = BillingManager.Instance.GetOrigRewardNumber(productId).Gold;
			preSaleCount.text = orig.ToString();
			preSaleCount.transform.parent.gameObject.SetActive(true);

			// The count animation lasts the gold difference divided by 100, clamped to between 1.5
			// and 4 seconds. For example, 500 rising to 750 takes 2.5 seconds, and a difference of
			// 100 is raised to 1.5 seconds.
			float time = Mathf.Min(4, Mathf.Max(1.5f, (gems - orig) / 100.0f));
			LeanTween.value(gameObject, (val) => count.text = ((int)val).ToString(), orig, gems, time).setUseEstimatedTime(true);
		}
	}
}
