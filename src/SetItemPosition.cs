/*
 * On enable, sets this RectTransform's bottom offset from the gold SKU that BuyDialog reports as
 * probable, keeping the x offset.
 */
using Welrinor;
using UnityEngine;

public class SetItemPosition : MonoBehaviour
{
    private void OnEnable()
    {
        var rect = GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(rect.offsetMin.x, GetY());
    }

    private float GetY()
    {
        var goldSku = BuyDialog.Instance.GetProbableGoldSku();
        switch (goldSku)
        {
            case "GemSmall":
            case "GemMedium":
                return 262f;
            case "GemLarge":
                return 75f;
            case "GemExtraLarge":
                return -110f;
            case "GemExtraExtraLarge":
                return -340f;
            // Any unlisted SKU, including null, gets the same height as GemExtraLarge.
            default:
                return -110f;
        }
    }
}
