/*
 * Reads the Android secure setting "android_id" through Unity's Java interop, passing the current
 * activity's content resolver, so it depends on Android Java classes being present.
 */
using UnityEngine;

public class ColdTool
{
    public static string UDID
    {
        get
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            return secure.CallStatic<string>("getString", contentResolver, "android_id");
        }
    }

}
