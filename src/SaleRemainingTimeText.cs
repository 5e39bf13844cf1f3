/*
 * Each frame shows the time left on the largest in-app bonus sale chosen at enable, or clears the
 * text when that sale is missing or inactive.
 */
using Welrinor;

public class SaleRemainingTimeText : WelrinorText
{
    DailySale.SaleInfo topSale;

    void OnEnable()
    {
        topSale = DailySale.GetLargestSale(DailySale.SaleInfo.Type.IN_APP_BONUS);
    }

    void Update()
    {
        if (topSale != null && topSale.IsActive())
        {
            Set(topSale.TimeRemaining().ToWelrinorString());
        }
        else
        {
            Set(string.Empty);
        }
    }
}
