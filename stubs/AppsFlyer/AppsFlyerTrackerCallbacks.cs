// Stand-in for the AppsFlyer tracker callbacks component: no attribution campaign here; reported events are written to the log.
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
	public string CampaignSource { get; private set; } = string.Empty;
	public string CampaignName { get; private set; } = string.Empty;
	public string FromAppName { get; private set; } = string.Empty;

	public void SetCustomerId(string customerId) { Debug.Log("AppsFlyer: customer id " + customerId); }
	public void ReportGoal(string goal) { Debug.Log("AppsFlyer: goal " + goal); }
	public void ReportInAppPurchase(string productId, int tier) { Debug.Log("AppsFlyer: purchase " + productId + " tier " + tier); }
}
