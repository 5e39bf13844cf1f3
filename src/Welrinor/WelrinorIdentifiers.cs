/*
 * Produces a device identifier string and parses OS version numbers for the app. Initialize must
 * run once; it starts the asynchronous advertising-id request and the native Android id and locale
 * loads. Their callbacks fill OrigAdvertiserId, AndroidId and UserLocale later, so reads made
 * before then fall back. GetIdentifier tries, in order, the advertising id, a platform id, the
 * Unity device id and a saved random GUID, and prefixes each with its source. The version getters
 * parse the text of SystemInfo.operatingSystem.
 */
using UnityEngine;
using System;
using System.Globalization;

using SA.Common.Pattern;

namespace Welrinor
{
    public class WelrinorIdentifiers :  WelrinorSingleton<WelrinorIdentifiers>{	
      
        /// <summary>
        /// Marker written when no advertising id can be obtained; IsDummyId treats it the same as
        /// an empty id.
        /// </summary>
        const string DUMMY_ADV_ID = "00000000-0000-0000-0000-000000000000";
      
        /// <summary>
        /// PlayerPrefs key holding the random fallback identifier, so later calls return the same
        /// string.
        /// </summary>
        const string PP_IDENTIFIER_KEY = "WelrinorIdentifiers.MyIdentifier";
        private string GoogleAdvId = string.Empty;
        /// <summary>
        /// Null until the advertising callback or Initialize sets it; it holds the dummy marker
        /// after an error or when the request is unsupported.
        /// </summary>
        public string OrigAdvertiserId { get; private set; }

        /// <summary>
        /// Defaults to true and is overwritten only by an advertising callback that arrives without
        /// an error.
        /// </summary>
        public bool IsTrackingEnabled = true;

        /// <summary>
        /// Guards Initialize so the async request and native subscriptions start only once.
        /// </summary>
        private bool isInited = false;
        private float _iosVersion = 0;
        public WelrinorIdentifiers () {

        }
        
        /// <summary>
        /// Also true for the dummy marker, since it checks only for a non-empty string;
        /// HasValidAdvId rejects the marker as well.
        /// </summary>
        public bool HasAdvId {
            get {
                return !string.IsNullOrEmpty(OrigAdvertiserId);
            }
        }
        
        /// <summary>
        /// False for null, empty or the dummy marker, and false for any id whenever the app runs as
        /// a TestFlight beta.
        /// </summary>
        public bool HasValidAdvId {
            get {
                return !IsDummyId(OrigAdvertiserId);
            }
        }
        
        /// <summary>
        /// A valid id comes back raw with no prefix; otherwise the prefixed fallback from
        /// GetIdentifier is used, so callers may receive either form.
        /// </summary>
        public string WelrinorAdvertiserId {
            get {
                if (HasValidAdvId ) {
                    return this.OrigAdvertiserId;
                } 
                else
                    return GetIdentifier();
            }
        }

        /// <summary>
        /// Each source gets its own prefix so the origin is visible. For example, on Android with
        /// no valid advertising id and AndroidId "abc", this returns "Androi:abc".
        /// </summary>
        public string GetIdentifier() {
            if (HasValidAdvId ) {
                return "Advert:" + OrigAdvertiserId;
            } 
            else {
                if ( Application.platform == RuntimePlatform.Android ) {
                    if ( !string.IsNullOrEmpty(AndroidId) ) {
                        return "Androi:" + AndroidId;
                    }
                }

                if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
                    if ( !string.IsNullOrEmpty(IosVendorId)) {
                        return "Vendor:" + IosVendorId;
                    }
                }

                if ( !string.IsNullOrEmpty(DeviceId))
                {
                    return "Device:" + DeviceId;
                }
				
                // The GUID is generated only on the first fallback and then reused from
                // PlayerPrefs.
                if(!PlayerPrefs.HasKey(PP_IDENTIFIER_KEY) ) {
                    PlayerPrefs.SetString(PP_IDENTIFIER_KEY, "Random:" + System.Guid.NewGuid().ToString());
                }
                return PlayerPrefs.GetString(PP_IDENTIFIER_KEY);
            }
        }

        /// <summary>
        /// Uses Unity's platform enum name unless the Amazon runtime checks override it with
        /// "Amazon" or "AmazonUnderground".
        /// </summary>
        public string Platform {
            get {
                var platform = Application.platform.ToString();
				if (WelrinorLibSetting.IsAmazonRuntime()) {
					platform = "Amazon";
					if(WelrinorLibSetting.IsAmazonUndergroundRuntime()) {
						platform = "AmazonUnderground";
					}
				}
                return platform;
            }
        }

        private bool IsDummyId(string id) {
            return string.IsNullOrEmpty(id) || id.Equals(DUMMY_ADV_ID) || IOSNativeUtility.IsRunningTestFlightBeta;
        }

		/// <summary>
		/// On error this records the dummy marker and leaves IsTrackingEnabled unchanged; otherwise
		/// it stores both values the OS reported.
		/// </summary>
		private void HandleAdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg) {
	        if (!string.IsNullOrEmpty(errorMsg)) {
    	        WelrinorLog.Warn("Cannot retrieve advertiser id: " + errorMsg);
        	    OrigAdvertiserId = DUMMY_ADV_ID;
            	return;
        	}
        	OrigAdvertiserId = advertisingId;
        	IsTrackingEnabled = trackingEnabled;
		}

        /// <summary>
        /// Always empty, so the iOS branch of GetIdentifier never returns and the lookup continues
        /// to DeviceId.
        /// </summary>
        public string IosVendorId {
            get {
                return string.Empty;
            }
        }
        public string DeviceId {
            get {
                return UnityEngine.SystemInfo.deviceUniqueIdentifier;
            }
        }
        
        public WelrinorLocale UserLocale { get; private set; }

        public string AndroidId { get; private set; }

        public void Initialize() {

            if ( isInited ) {
                return ;        //never init twice. Causes problems !!
            }
            isInited = true;
            // A false return means the platform cannot supply the id; the marker is set at once,
            // so HasAdvId becomes true while HasValidAdvId stays false.
            var isAdIdsupported = Application.RequestAdvertisingIdentifierAsync(HandleAdvertisingIdentifierCallback);
            if ( !isAdIdsupported ) {
                OrigAdvertiserId = DUMMY_ADV_ID;
            }            

            // Removing the handler before adding it keeps a single subscription; subscribing
            // before the load request ensures the result is not missed.
            AndroidNativeUtility.OnAndroidIdLoaded -= OnAndroidIdLoaded;
            AndroidNativeUtility.OnAndroidIdLoaded += OnAndroidIdLoaded;
            Singleton<AndroidNativeUtility>.Instance.LoadAndroidId ();

            AndroidNativeUtility.LocaleInfoLoaded -= OnLocaleLoaded;
            AndroidNativeUtility.LocaleInfoLoaded += OnLocaleLoaded;
            Singleton<AndroidNativeUtility>.Instance.LoadLocaleInfo();
        }

        /// <summary>
        /// The handler detaches itself, so each load updates AndroidId once.
        /// </summary>
        private void OnAndroidIdLoaded(string id) {
			AndroidNativeUtility.OnAndroidIdLoaded -= OnAndroidIdLoaded;
			this.AndroidId = id;
        }

        private void OnLocaleLoaded(AN_Locale locale) {
            AndroidNativeUtility.LocaleInfoLoaded -= OnLocaleLoaded;
            // A null locale leaves UserLocale as it was, which is null if no locale has ever
            // loaded.
            if ( locale != null ) {
                this.UserLocale = new WelrinorLocale() { 
                    CountryCode = locale.CountryCode, 
                    CountryName = locale.DisplayCountry,
                    LanguageCode = locale.LanguageCode, 
                    LangageName = locale.DisplayLanguage
                };
            }
        }
        
        private void GoogleAdvertisingIdLoaded(GP_AdvertisingIdLoadResult res)  {
            GooglePlayUtils.ActionAdvertisingIdLoaded -= GoogleAdvertisingIdLoaded;
            if (res.IsSucceeded) {
                GoogleAdvId = res.id;
            } else {
                GoogleAdvId = DUMMY_ADV_ID;
				if(!WelrinorLibSetting.IsAmazon()) {
	                WelrinorLog.Error("WelrinorIdentifiers. Unable to load advertiser id, falling back. Amazon =" + WelrinorLibSetting.IsAmazon());
				}
            }
        }

        /// <summary>
        /// Returns the Android API level, the iOS major version, or 0 on any other platform.
        /// </summary>
        public int GetOsVersion() {
            if (Application.platform == RuntimePlatform.Android) {
                return GetAndroidAPIVersion ();
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return GetIosMajorVersion ();
            } else {
                return 0;
            }
        }
	
        /// <summary>
        /// Takes the token after "API-" and stops at the next space. For example, "... API-26
        /// (...)" gives "26" and then 26. A marker at index 0 or no marker leaves 0, and negative
        /// results are clamped to 0.
        /// </summary>
        public int GetAndroidAPIVersion() {
            int api = 0;
            string apiStr = "API-";
            int i = UnityEngine.SystemInfo.operatingSystem.IndexOf(apiStr);
            if (i > 0) {
                string remainingStr = UnityEngine.SystemInfo.operatingSystem.Substring(i + apiStr.Length);
                if (!string.IsNullOrEmpty(remainingStr)) {
                    var array =	remainingStr.Split(' ');
                    if (array != null && array.Length > 0) {
                        //remove alpha char before integer
                        api = WelrinorStringLib.GetNumber( array[0]);
                    }
                }
            }
            if (api < 0) {
                api = 0;
            }
	
            return api;
        }
	
        //use this
        public float GetIosVersion() {
            if (_iosVersion != 0) {
		
            }
		
            int iosMajor = 0, iosMinor = 0;
            string device = UnityEngine.SystemInfo.operatingSystem;
            Debug.Log ("sys info = " + device);
            if (device.StartsWith ("iPhone OS ")) {
                device = device.Substring ("iPhone OS ".Length);
            }
            if (device.StartsWith ("iOS ")) {
                device = device.Substring ("iOS ".Length);
            }
            if (!string.IsNullOrEmpty(device)) {
                var array =	device.Split ('.');
                if (array != null && array.Length > 0) {
                    iosMajor = WelrinorStringLib.GetNumber( array [0] );
                }
                if (array != null && array.Length > 1) {
                    iosMinor = WelrinorStringLib.GetNumber( array [1] );
                }
            }
		
            if (iosMajor < 0) {
                iosMajor = 0;
            }
            if (iosMinor < 0) {
                iosMinor = 0;
            }
		
            float parsedVersion = 0;
            // Invariant culture makes '.' the decimal separator whatever the device locale is.
            if( float.TryParse(iosMajor+"."+iosMinor, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedVersion  )) {
                Debug.Log ("--Ios version == "+parsedVersion);
                _iosVersion = parsedVersion;
            } else {
                Debug.LogError("Cannot parse: " + iosMajor + "." + iosMinor );
            }
            return _iosVersion;
        }
	
        /// <summary>
        /// Parses the same way as GetIosVersion but keeps only the major part; "iOS 12.4.1" gives
        /// 12.
        /// </summary>
        public int GetIosMajorVersion() {
            int iosMajor = 0;
            string device = UnityEngine.SystemInfo.operatingSystem;
            if (device.StartsWith ("iPhone OS ")) {
                device = device.Substring ("iPhone OS ".Length);
            }
            if (device.StartsWith ("iOS ")) {
                device = device.Substring ("iOS ".Length);
            }
            if (!string.IsNullOrEmpty(device)) {
                var array =	device.Split ('.');
                if (array != null && array.Length > 0) {
                    iosMajor = WelrinorStringLib.GetNumber( array [0] );
                }
            }
            if (iosMajor < 0) {
                iosMajor = 0;
            }
		
            return iosMajor;
        }
    }
}
