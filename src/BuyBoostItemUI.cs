/*
 * One purchase option in the boost dialog. Set fills in the icon, quantity and price, and a click
 * sends the quantity and price to BoostDialogUI.BuyBoostPressed.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;
using TMPro;
using Google2u;

public class BuyBoostItemUI : WelrinorButtonInteractable
{
    public Image icon;
    public TextMeshProUGUI counterText;
    public TextMeshProUGUI costText;

    public int count;
	
    private int myPrice;

    /// <summary>
    /// A free offer stores price 0; BoostManager.BuyBoost honours that price only when the boost is
    /// unlocked.
    /// </summary>
    public void Set(Sprite icon, int perItemCost, BoostType boostType = BoostType.None )
    {
        this.icon.sprite = icon;
        counterText.text = "x" + count;
		if (IsFree(boostType))
		{
			this.myPrice = 0;
			costText.GetComponent<WelrinorText>().Set(TextStrings.Get(Google2u.Localization.rowIds.ID_FREE));
			costText.characterSpacing = 0.5f;
		}
		else
		{
			this.myPrice = GetCost(perItemCost, count);
			costText.text = myPrice.ToString();
			costText.characterSpacing = 0f;
		}
    }

    protected override void OnClick()
    {
        base.OnClick();
		WelrinorSingleton<BoostDialogUI>.Instance.BuyBoostPressed(count, myPrice);
    }

    /// <summary>
    /// Buying 5 or more gives 5% off, and 10 or more gives 10%. Discounted totals are truncated and
    /// then rounded down to a multiple of 5. For example, 5 × 35 = 175 × 0.95 = 166.25, which gives
    /// 166 and then 165, while 10 × 35 × 0.9 = 315 stays 315.
    /// </summary>
    private int GetCost(int perItemCost, int count)
    {
        float discount = 0;
        if (count >= 5)
        {
            discount = discount + (5f);
        }
        if (count >= 10)
        {
            discount = discount + (5f);
        }

        float total = count * perItemCost * (1f - discount / 100f);
        int roundoffVal = (int)total;
        if (discount > 0)
            roundoffVal = roundoffVal - roundoffVal % 5;
        return roundoffVal;
    }

   

    /// <summary>
    /// An offer is free when the boost is unlocked and its quantity equals the free count for its
    /// category: gameplay or pre-level.
    /// </summary>
    private bool IsFree(BoostType boost)
    {
        return boost.IsUnlocked(true) && (boost.IsGameplayBoost() ? (count == BoostManager.FREE_INGAME_BOOST_COUNT) : (count == BoostManager.FREE_PRELEVEL_BOOST_COUNT));
	}
}
