/*
 * On start, registers ad test device ids with the Audience Network settings: two fixed ids and one
 * computed for this Android device. The computed id is the MD5 of the Android secure setting
 * android_id, written as upper-case hex.
 */
using UnityEngine;
using AudienceNetwork;
using System.Text;
using System.Security.Cryptography;

public class FbAddTestDevices : MonoBehaviour {
    void Start() {
        AddTestDevices();
    }

    private void AddTestDevices() {
        Debug.Log("-- Adding audience network test devices ---");
        AdSettings.AddTestDevice("YOUR_TEST_DEVICE_ID_1");
        AdSettings.AddTestDevice("YOUR_TEST_DEVICE_ID_2");
        string androidAdId = GetAndroidAdMobID();
        AdSettings.AddTestDevice(androidAdId);
    }

    /// <summary>
    /// Gets the content resolver through the UnityPlayer current activity, then calls
    /// Settings.Secure.getString for android_id; these Java calls work only in an Android player.
    /// </summary>
    public static string GetAndroidAdMobID() {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
        string deviceId = secure.CallStatic<string>("getString", contentResolver, "android_id");
        return Md5Sum(deviceId).ToUpper();
    }

    public static string Md5Sum(string strToEncrypt) {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        // Each byte becomes two lowercase hex digits, so 0x0A gives "0a"; the 16 MD5 bytes give 32
        // characters before the final padding.
        for (int i = 0; i < hashBytes.Length; i++) {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
