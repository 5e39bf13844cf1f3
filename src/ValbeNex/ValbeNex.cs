/*
 * Shared Firebase state. IsEnabled is true only when IsAvailable and isInitialized are both set
 * and IsAmazonRuntime reports false.
 */
using Firebase;
using Welrinor;

namespace ValbeNex
{
    public static class ValbeNex
    {
        public static bool IsAvailable;
        public static bool isInitialized;

        public static bool IsEnabled()
        {
            if (WelrinorLibSetting.IsAmazonRuntime())
            {
                return false;
            }

            return IsAvailable && isInitialized;
        }

        public static FirebaseApp app = null;
    }
}
