using UnityEngine;

public class NativeReviewRequest
{
    public static void RequestReview()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        Debug.Log ("Requesting Review");
        string _package="ads.tapper.com.InAppReview";
        using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")
             ){
          using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")){
            jo.Call("RequestReview",_package);
          }
        }
#elif UNITY_IOS
        UnityEngine.iOS.Device.RequestStoreReview();
#endif
    }
}
