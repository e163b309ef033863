// Stand-in for Unity's Java player class com.unity3d.player.UnityPlayer and the Android classes
// behind the device id (android.app.Activity, android.content.ContentResolver,
// android.provider.Settings$Secure). The stand-in device's id is 16 hex digits made once a run.
// UnitySendMessage queues a message that the next frame delivers, as on a device.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (Host.messages)
                Host.messages.Enqueue(new[] { objectName, methodName, message });
        }
    }
}

namespace android.app
{
    public class Activity
    {
        readonly android.content.ContentResolver resolver = new android.content.ContentResolver();

        public android.content.ContentResolver getContentResolver()
        {
            return resolver;
        }
    }
}

namespace android.content
{
    public class ContentResolver
    {
        internal readonly string androidId = Random.Shared.NextInt64().ToString("x16");
    }
}

namespace android.provider
{
    public class Settings
    {
        public class Secure
        {
            public static string getString(android.content.ContentResolver resolver, string name)
            {
                return name == "android_id" ? resolver.androidId : null;
            }
        }
    }
}
