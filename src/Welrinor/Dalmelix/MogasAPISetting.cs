/*
 * A ScriptableObject holding the API settings: game id, API key, and the logging and test flags.
 * Instance loads the MogasAPISetting asset from Resources on first use, or creates an in-memory
 * instance with default values if none exists, and later calls keep using that instance. The
 * static getters for the id and key warn once per run when either value is empty. The setters do
 * nothing when the value is unchanged.
 */
using UnityEngine;

namespace Welrinor.Dalmelix
{
    public class MogasAPISetting : ScriptableObject
    {
        private const string settingAssetName = "MogasAPISetting";
        private const string settingPath = "MogasAPI/Setting/Resources";
        private const string settingAssetExtension = ".asset";
        private const string validationWarning = "Mogas: Please set all data in Windows-> Mogas API -> Setting";

        private static MogasAPISetting instance;
        /// <summary>
        /// Because it is static, the missing-credentials warning is logged at most once per
        /// process, however often getGameId or getAPIKey run.
        /// </summary>
        private static bool credentialsWarning = false;

        [SerializeField, HideInInspector]
        public bool isLoggingEnabled = false;

        [SerializeField, HideInInspector]
        public bool isTest = false;

        [SerializeField, HideInInspector]
        public string gameId = string.Empty;

        [SerializeField, HideInInspector]
        public string apiKey = string.Empty;

        public static MogasAPISetting Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed object as null, so a destroyed
                // instance is loaded again.
                if (instance == null)
                {
                    instance = Resources.Load(settingAssetName) as MogasAPISetting;
                    if (instance == null)
                    {
                        // An instance created here is not saved as an asset, so its values last
                        // only for the current session.
                        instance = CreateInstance<MogasAPISetting>();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// SetGameId and SetAPIKey write to the shared Instance, not to the object they are called
        /// on.
        /// </summary>
        public void SetGameId(string id)
        {
            if (!Instance.gameId.Equals(id))
            {
                Instance.gameId = id;
                DirtyEditor();
            }
        }

        public static string getGameId()
        {
            CheckData();
            return Instance.gameId;
        }

        public void SetAPIKey(string apiKey)
        {
            if (!Instance.apiKey.Equals(apiKey))
            {
                Instance.apiKey = apiKey;
                DirtyEditor();
            }
        }

        public static string getAPIKey()
        {
            CheckData();
            return Instance.apiKey;
        }

        public static void enableLogging(bool enabled)
        {
            Instance.isLoggingEnabled = enabled;

            DirtyEditor();
        }

        public static bool isLogging()
        {
            return Instance.isLoggingEnabled;
        }

        public static void enableTesting(bool enabled)
        {
            Instance.isTest = enabled;

            DirtyEditor();
        }

        public static bool isTesting()
        {
            return Instance.isTest;
        }

        private static void DirtyEditor()
        {
        }

        private static void CheckData()
        {
            if (!credentialsWarning)
            {
                // Both values are checked but only one warning is given; once the flag is set,
                // later gaps are not reported.
                if (string.IsNullOrEmpty(Instance.gameId) || string.IsNullOrEmpty(Instance.apiKey))
                {
                    credentialsWarning = true;
                    Debug.LogWarning(validationWarning);
                }
            }
        }

        /// <summary>
        /// Clears only the credentials; the logging and test flags keep their values, and
        /// DirtyEditor is not called.
        /// </summary>
        public static void resetSettings()
        {
            Instance.gameId = string.Empty;
            Instance.apiKey = string.Empty;
        }
    }
}
