/*
 * Opens a mail draft with a short header and encrypted device data when the button is clicked.
 * OnClick first deletes the analytics cache, but only when the event manager reports the
 * clear-cache event ready. It then builds the body from blank lines for the user's text, the
 * header from GetHeader, and a MyDeviceData snapshot serialized to indented JSON and passed
 * through WelrinorCrypter.Encrypt.
 */
using Newtonsoft.Json;
using System.Text;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix.API;

/// <summary>
/// Opens a feedback mail with the device data attached
/// </summary>
public class ContactUsButton : WelrinorButtonInteractable {

    public const string NL = "\n"; //new line
    private const string CONTACT_US_CLEAR_CACHE_EVENT = "ContactUsClearCache";
    /// <summary>
    /// 3 * 60 = 180, handed to ResetRegisterEvent when the event is registered again.
    /// </summary>
    private const int CONTACT_US_CLEAR_CACHE_TIME = 3 * 60; 

    protected override void OnClick()
    {
        base.OnClick();

        // The event is registered again with CONTACT_US_CLEAR_CACHE_TIME before the cache is
        // deleted, which ties the deletion to the event's readiness rather than to every tap.
        if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(CONTACT_US_CLEAR_CACHE_EVENT, true))
        {
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEvent(CONTACT_US_CLEAR_CACHE_EVENT, CONTACT_US_CLEAR_CACHE_TIME);

            WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.DeleteCache(true);
        }

        WelrinorSocialShareUtility.SendMail("Frozen Pop Feedback ", GetBodyNew(), "feedback@support.example");
    }

    private string GetHeader()
    {
        // Stays empty when no purchase value is recorded, so the brackets then hold only the beta
        // tag.
        string iapInfo = string.Empty;
        if (WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 0)
        {
            iapInfo = WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase().ToString();
        }

        string beta = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer && IOSNativeUtility.IsRunningTestFlightBeta)
        {
            beta = "Beta: ";
        }

        // Uses the enum name of the runtime platform, replaced by a store name when a
        // WelrinorLibSetting check holds; the second check runs only inside the first.
        string platform = Application.platform.ToString();
        if (WelrinorLibSetting.IsAmazonRuntime())
        {
            platform = "Amazon";

            if (WelrinorLibSetting.IsAmazonUndergroundRuntime())
            {
                platform = "AmazonUnderground";
            }
        }
        
        // A beta build with purchase value 5 in English gives "[Beta: 5] IPhonePlayer : English";
        // with neither it gives "[] Android : English".
        return string.Format("[{0}{1}] {2} : {3}", beta, iapInfo, platform, Application.systemLanguage);
    }

    //Fix the format of the email to leave a lot of empty space at the top
    private string GetBodyNew()
    {
        StringBuilder sb = new StringBuilder();

        // Twenty-five newlines push the data block down, leaving empty space at the top of the
        // draft for the user to write in.
        for (int i = 0; i < 25; i++)
        {
            sb.Append(NL);
        }
        sb.Append("------------------------------------------------------------------------------------");
        sb.Append("------------------------------------------");
        sb.Append(GetHeader());
        sb.Append("------------------------------------------");
        sb.Append(NL);
        
        // Serializes a fresh MyDeviceData with indentation, then encrypts the whole JSON text so
        // it appears in the mail as one encrypted block.
        sb.Append(WelrinorCrypter.Encrypt(WelrinorJsonConvert.SerializeObjectIgnoreNull(new MyDeviceData(), Formatting.Indented, string.Empty), string.Empty));
        
        sb.Append(NL);
        sb.Append("------------------------------------------------------------------------------------");
        sb.Append(NL);
        sb.Append(NL);
        return sb.ToString();
    }

    /// <summary>
    /// Takes a snapshot of device, analytics, store and billing state once, in the constructor.
    /// Private setters mean only the constructor fills it, while the serializer reads the public
    /// getters.
    /// </summary>
    public class MyDeviceData
    {
        public RegisterDeviceRequest device { get; private set; }
        public LocalAnalytics.Data data { get; private set; }
        public GameStoreData gameStore { get; private set; }

        public long tier { get; private set; }

        public BillingManager.TransactionHistory purchasedIds { get; private set; }
        public BillingManager.TransactionHistory awardedIds { get; private set; }
        public string billingStatus { get; private set; }

        public MyDeviceData()
        {
            this.tier = WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase();
            this.device = new RegisterDeviceRequest();
            this.device.Initialize();
            this.data = WelrinorSingleton<LocalAnalytics>.Instance.LocalData;
            this.gameStore = new GameStoreData();
            this.gameStore.Initialize();
            // Without a BillingManager instance, the three billing fields stay null.
            if (WelrinorSingleton<BillingManager>.HasInstance)
            {
                this.purchasedIds = WelrinorSingleton<BillingManager>.Instance.Purchased;
                this.awardedIds = WelrinorSingleton<BillingManager>.Instance.Awarded;
                this.billingStatus = WelrinorSingleton<BillingManager>.Instance.LastConnectionStatus;
            }
        }
    }
}
