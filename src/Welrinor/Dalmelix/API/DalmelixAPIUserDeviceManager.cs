/*
 * Keeps local copies of the user's purchase summary, registered device and game config. Initialize
 * restores them from ObscuredPrefs, and Save writes back whichever are non-null. Ten seconds after
 * Initialize, and on RefreshPause, one combined "userdevice" request is sent through
 * DalmelixAPI.CallLambda, but only when WelrinorEventManager reports the game-config event ready.
 * newGetUserRequest marks each part for fetching when its timer is ready or nothing is cached, and
 * attaches current device data when it differs from the cache. RetrievedUserDataFromCloud stores
 * each returned part and restarts its refresh timer; it also hands config to ConfigDownloader and
 * device campaign fields to Google Analytics.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;


namespace Welrinor.Dalmelix.API
{
    public class DalmelixAPIUserDeviceManager : WelrinorSingleton<DalmelixAPIUserDeviceManager>
    {
        /// <summary>
        /// Last server copies; a null field means nothing is cached, which forces that part into
        /// the next request.
        /// </summary>
        public PurchaseSummary lastFetchPurchases;
        public RegisterDeviceRequest lastFetchDevice;
        public ConfigDownloader.Config lastFetchConfig;

        private const string API_PATH = "userdevice";
        private const float DELAY_REGISTER = 10;

        public const float REFRESH_HOURS_GAME = 12f;
        private string PP_KEY_LAST_SAVE_DEVICE = "DalmelixAPIDeviceManager.PP_KEY_LAST_SAVE_DEVICE";
        public const string PP_KEY_LAST_GAME = "DalmelixAPIDeviceManager.PP_KEY_LAST_GAME";
        public const string EVENT_LAST_FETCH_GAME = "DalmelixAPIDeviceManager.EVENT_LAST_FETCH_GAME";
        /// <summary>
        /// 24 * 7 = 168 hours, so purchases are refreshed weekly, while config uses 12 hours and
        /// the device 24.
        /// </summary>
        private const float REFRESH_HOURS_PURCHASE = 24 * 7;
        private const string PP_KEY_LAST_PURCHASES = "DalmelixAPIDeviceManager.PP_KEY_LAST_PURCHASES";
        private const string EVENT_LAST_FETCH_PURCHASES = "DalmelixAPIDeviceManager.EVENT_LAST_FETCH_PURCHASES";
        private const float REFRESH_HOURS_SAVE_DEVICE = 24;
        private const string EVENT_LAST_SAVED_DEVICE = "DalmelixAPIDeviceManager.EVENT_LAST_SAVED_DEVICE";


        /// <summary>
        /// Id of the pending LeanTween delayed call; it is null when none is scheduled, which makes
        /// CancelTween a no-op.
        /// </summary>
        private int? tweenId = null;

        public void Initialize()
        {
            lastFetchPurchases = WelrinorJsonConvert.DeserializeObscuredPrefs<PurchaseSummary>(PP_KEY_LAST_PURCHASES);
            lastFetchDevice = WelrinorJsonConvert.DeserializeObscuredPrefs<RegisterDeviceRequest>(PP_KEY_LAST_SAVE_DEVICE);
            lastFetchConfig = WelrinorJsonConvert.DeserializeObscuredPrefs<ConfigDownloader.Config>(PP_KEY_LAST_GAME);

            // Keeping the id lets CancelTween drop this call if RefreshPause or Save runs first,
            // so the refresh does not fire twice.
            tweenId = LeanTween.delayedCall(DELAY_REGISTER, this.RefreshPause).id;
        }

        private void CancelTween()
        {
            if (tweenId != null)
            {
                LeanTween.cancel((int)tweenId);
                tweenId = null;
            }
        }



        protected override void RefreshPause()
        {
            base.RefreshPause();
            CancelTween();

            // Only the game-config timer gates the request here; purchase and device timers are
            // checked later, inside newGetUserRequest.
            if (WelrinorEventManager.Instance.IsReady(EVENT_LAST_FETCH_GAME, true))
                GetUserNow();
        }

        protected override void Save()
        {
            base.Save();
            CancelTween();

            // Only non-null caches are written, so a part never fetched does not overwrite stored
            // data with null.
            if (lastFetchPurchases != null)
                ObscuredPrefs.SetString(PP_KEY_LAST_PURCHASES, WelrinorJsonConvert.Serialize(lastFetchPurchases));

            if (lastFetchDevice != null)
                ObscuredPrefs.SetString(PP_KEY_LAST_SAVE_DEVICE, WelrinorJsonConvert.Serialize(lastFetchDevice));


            if (lastFetchConfig != null)
                ObscuredPrefs.SetString(PP_KEY_LAST_GAME, WelrinorJsonConvert.Serialize(lastFetchConfig));
        }

        private GetUserRequest newGetUserRequest()
        {
            GetUserRequest request = new GetUserRequest();

            // Each flag is true when its event is ready or its cache is empty; for example, a
            // cached purchase summary with a timer not yet ready gives OpGetPurchase false.
            request.OpGetPurchase = WelrinorEventManager.Instance.IsReady(EVENT_LAST_FETCH_PURCHASES) || (lastFetchPurchases == null);
            request.OpGetGameConfig = WelrinorEventManager.Instance.IsReady(EVENT_LAST_FETCH_GAME) || (lastFetchConfig == null);

            request.OpGetDevice = WelrinorEventManager.Instance.IsReady(EVENT_LAST_SAVED_DEVICE) || (lastFetchDevice == null);


            // Builds a snapshot of the current device and attaches it only when it has data the
            // cached device lacks. Duplicates are stripped against that cache first. OpGetDevice
            // is forced true so the server's stored device comes back in the response.
            RegisterDeviceRequest uploadDevice = new RegisterDeviceRequest();
            uploadDevice.Initialize();
            if(uploadDevice.HasNewDataToUpload(lastFetchDevice))
            {
                uploadDevice.RemoveDuplicates(DalmelixAPIUserDeviceManager.Instance.lastFetchDevice);
                request.ToSaveDevice = uploadDevice;
                request.OpGetDevice = true;
            }

            return request;
        }

        public void GetUserNow()
        {
            GetUserRequest request = newGetUserRequest();

            // Nothing is sent when no part needs fetching or uploading, or when no advertiser id
            // exists; either case is logged as an error.
            bool shouldRead = request.OpGetDevice || request.OpGetGameConfig || request.OpGetPurchase || request.ToSaveDevice != null;
            if (!shouldRead || !WelrinorIdentifiers.Instance.HasAdvId )
            {
                WelrinorLog.Error("DalmelixGetUserReader: Not Reading User Data: " + shouldRead + ". welrinorAdv =" +  WelrinorIdentifiers.Instance.WelrinorAdvertiserId);
                return;
            }

            // When offline the call simply returns, and no retry is scheduled from here.
            if( !WelrinorReachability.Instance.IsOffline)
            {

                string json = request.ToJson();

                DalmelixAPI.Instance.Log("GetUserReader : " + json);
                // The lambda captures request, so the response is read against the flags this
                // request was built with.
                StartCoroutine(DalmelixAPI.Instance.CallLambda(API_PATH, json, (bool success, string message) =>
                {
                    WelrinorLog.Warn("GetUserReader: Success= " + success);

                    if (success)
                    {
                        GetUserResponse response = new GetUserResponse();
                        response.FromJson(message);

                        // A response that parses but reports failure is logged, and all caches and
                        // timers are left unchanged.
                        if (response.IsSuccess)
                            RetrievedUserDataFromCloud(request, response);
                        else
                        {
                            WelrinorLog.Error("GetUserReader : Failed: " + WelrinorJsonConvert.Serialize(response));
                        }
                    }
                    else
                    {
                        WelrinorLog.Warn("GetUserReader: Failed to get: " + message);
                    }

                }));


            }
        }

        private void RetrievedUserDataFromCloud(GetUserRequest request, GetUserResponse response)
        {
            WelrinorLog.Info("GetUser Response= " + WelrinorJsonConvert.SerializeObjectIgnoreNull(response, Newtonsoft.Json.Formatting.Indented));

            // The device is accepted when it was requested or uploaded. Each cache is replaced,
            // and its timer restarted, only when the server returns that part, so a missing part
            // is asked for again on the next check.
            if(request.OpGetDevice || request.ToSaveDevice !=null)
            {
                if (response.MyDevice != null)
                {
                    lastFetchDevice = response.MyDevice;
                    RetrievedSavedDeviceFromCloud(response.MyDevice);
                    WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_LAST_SAVED_DEVICE, REFRESH_HOURS_SAVE_DEVICE);
                }
            }

            if (request.OpGetPurchase)
            {
                if (response.MyPurchase != null)
                {
                    lastFetchPurchases = response.MyPurchase;
                    WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_LAST_FETCH_PURCHASES, REFRESH_HOURS_PURCHASE);
                }
            }

            if (request.OpGetGameConfig)
            {
                if (response.GameConfig != null)
                {
                    lastFetchConfig = response.GameConfig;
                    // The config is cached here and also handed to ConfigDownloader, which applies
                    // it.
                    ConfigDownloader.Instance.ConfigDownloaded(response.GameConfig);
                    WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_LAST_FETCH_GAME, REFRESH_HOURS_GAME);
                }
            }
        }

        void RetrievedSavedDeviceFromCloud(RegisterDeviceRequest device)
        {
            // Campaign data goes to Google Analytics only when a campaign source is present.
            // Campaign name and medium are optional, and the medium is taken from CBFromAppName.
            // Send at the end dispatches the hit built here.
            if (device != null && !string.IsNullOrEmpty(device.CBCampSource))
            {
                SA.Analytics.Google.Manager.Client.CreateScreenViewHit (false);

                SA.Analytics.Google.Manager.Client.SetCampaignSource(device.CBCampSource);
                //Additional options
                if (!string.IsNullOrEmpty(device.CBCampName))
                {
                    SA.Analytics.Google.Manager.Client.SetCampaignName(device.CBCampName);
                }
                //Additional options
                if (!string.IsNullOrEmpty(device.CBFromAppName))
                {
                    SA.Analytics.Google.Manager.Client.SetCampaignMedium(device.CBFromAppName);
                }

                SA.Analytics.Google.Manager.Client.Send();
            }
        }
    }
}
