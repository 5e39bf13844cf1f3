/*
 * Fills a starter pack offer each time it is enabled. It shows the remove-ads banner only on
 * Android or in the Windows editor, then writes the localized worth label, two store prices and
 * the gold amount of the medium gem pack.
 */
using UnityEngine;
using Welrinor;
using TMPro;
using Google2u;
using System.Text;

public class StarterPackUI : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI StarterPackPrice;
    [SerializeField] TextMeshProUGUI MediumPackCoins;
    [SerializeField] TextMeshProUGUI MediumPackPrice;
    [SerializeField] GameObject RemoveAdsBanner;
    [SerializeField]
    private WelrinorText WorthText;

	public void OnEnable()
    {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                RemoveAdsBanner.SetActive(false);
            }
            else
            {
                RemoveAdsBanner.SetActive(true);
            }
        // All four labels must be assigned or none of the text is written; the banner toggle above
        // runs either way.
        if (MediumPackCoins != null && WorthText != null && MediumPackPrice != null && StarterPackPrice != null)
        {
            WorthText.Set(TextStrings.Get(Localization.rowIds.ID_WORTH));
            // NFKC normalization turns compatibility characters in the store's price string, such
            // as a non-breaking space, into their plain forms.
            StarterPackPrice.text = UM_InAppPurchaseManager.GetProductById("StarterPack").LocalizedPrice.Normalize(NormalizationForm.FormKC);
            MediumPackPrice.text = UM_InAppPurchaseManager.GetProductById("GemMedium").LocalizedPrice.Normalize(NormalizationForm.FormKC);
            MediumPackCoins.text = WelrinorSingleton<BillingManager>.Instance.GetRewardNumber("GemMedium", false).Gold.ToString() + " " + TextStrings.Get(Localization.rowIds.ID_GOLD);
        }
    }
}
