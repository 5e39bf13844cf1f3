/*
 * Sends JSON POST requests to a cloud API and reports each result through a callback. Initialize
 * stores the game id, API key and logging and test flags, then starts the identifier, user-device
 * and purchase-validator singletons. CallLambda is a coroutine that callers run with
 * StartCoroutine; it calls the callback with success and the response text, or with failure and
 * either the error text or "TIMEOUT".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor.Dalmelix.API
{
    public class DalmelixAPI : WelrinorSingleton<DalmelixAPI>
    {
        private const string DEPLOYMENT_STAGE = "prod";
        private const string DALMELIX_API_PATH = "https://api.gameservices.example/prod/";

        public string DalmelixGameId;
        /// <summary>
        /// Sent as the x-api-key header on every CallLambda request, and null until an Initialize
        /// overload has run.
        /// </summary>
        private string WelrinorAPIKey;

        public bool isTest;
        public bool enableLogging;

        // Seconds
        private const float CLIENT_TIMEOUT = 60;

        public void Initialize()
        {
            // Reads the settings from MogasAPISetting and trims whitespace from the id and key
            // before passing them on.
            Initialize(MogasAPISetting.getGameId().Trim(), MogasAPISetting.getAPIKey().Trim(), MogasAPISetting.isLogging(), MogasAPISetting.isTesting());
        }

        public void Initialize(string gameId, string apiKey, bool enableLogging, bool isTesting)
        {
            Initialize(gameId, apiKey, null, null, enableLogging, isTesting);
        }

        /// <summary>
        /// The fields are set before the dependent singletons initialize, so requests those
        /// singletons schedule later carry this key and logging flag.
        /// </summary>
        public void Initialize(string gameId, string apiKey, string accessKeyId, string accessKey, bool enableLogging, bool isTesting)
        {
            DalmelixGameId = gameId;
            WelrinorAPIKey = apiKey;

            this.enableLogging = enableLogging;
            this.isTest = isTesting;

            WelrinorIdentifiers.Instance.Initialize();
            DalmelixAPIUserDeviceManager.Instance.Initialize();
            DalmelixPurchaseValidator.Instance.Initialize();
        }

        public void Log(string message)
        {
            if (enableLogging)
            {
                UnityEngine.Debug.Log(message);
            }
        }

        public IEnumerator CallLambda(string apiPath, string json, Action<bool, string> callback)
        {
            // apiPath arrives relative, for example "userdevice", and is turned into a full URL by
            // prefixing the base path.
            apiPath = DALMELIX_API_PATH + apiPath;
            Log("Dalmelix API ex≥ecuting: " + apiPath);

            // unscaledTime measures the timeout in real seconds, even while Time.timeScale is 0.
            float start = Time.unscaledTime;
            bool timeout = false;

            Uri apiUri = new Uri(apiPath);
            

            Dictionary<string, string> headers = new Dictionary<string, string> ();
            headers.Add ("Content-Type", "application/json; charset=utf-8");
            headers.Add ("Host", apiUri.Host);
            headers.Add("x-api-key", WelrinorAPIKey);

            using (WWW w = new WWW(apiPath, Encoding.UTF8.GetBytes(json), headers))
            {
                // Polls once per frame and gives up once more than 60 real seconds have passed
                // since the start.
                while (!w.isDone && !timeout) 
                {
                    if ((Time.unscaledTime - start) > CLIENT_TIMEOUT)
                        timeout = true;
                    yield return null;
                }

                if (!timeout)
                {
                    // The loop has already waited for completion, so this yield returns at once.
                    yield return w;
                    if (!string.IsNullOrEmpty(w.error))
                    {
                        // Errors are reported to both analytics services and logged before the
                        // callback receives the error text.
                        WelrinorGoogleAnalytics.Client.SendEventHit("LambdaError", apiPath, w.error, -1, json);
                        ValbeNex.ValbeNexbaseAnalytics.SendCloudAPIError(apiPath, json, w.error);
                        WelrinorLog.Warn("Lambda: " + w.error + " at " + apiPath);
                        callback(false, w.error);


                    }
                    else
                    {
                        Log("Lambda Result: " + w.text);
                        callback(true, w.text);
                    }
                }
                else
                {
                    // The timeout branch reports "Timeout_60" to analytics but hands the callback
                    // the fixed string "TIMEOUT".
                    WelrinorGoogleAnalytics.Client.SendEventHit("LambdaTimeout", apiPath, "Timeout_" + CLIENT_TIMEOUT, -1, json);
                    ValbeNex.ValbeNexbaseAnalytics.SendCloudAPIError(apiPath, json, "Timeout_" + CLIENT_TIMEOUT);
                    callback(false, "TIMEOUT");
                }
                w.Dispose();
            }
        }
    }
}
