/*
 * Starts an Android SDK through Unity's Java bridge. Initialize always turns debug logging on, and
 * the private helper passes the current Unity activity to the Java class's static Initialize
 * method.
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal.Ads.FractionalMedia
{
    public static class AdZoneInit
    {
        private const string unityActivityClass = "com.unity3d.player.UnityPlayer";
        private const string adZoneInitClass = "adzoneinit.dalmevan.io.adzoneinit.AdZoneInit";

        private static void _initializeAdZoneSDK(bool debugLog)
        {
            AndroidJavaClass unityActivity = new AndroidJavaClass(unityActivityClass);
            // The activity is read from the Unity player's static field so that the Java side gets
            // an Android context.
            AndroidJavaObject ajoContext = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass adZoneSDK = new AndroidJavaClass(adZoneInitClass);
            adZoneSDK.CallStatic("Initialize", ajoContext, debugLog);
            DalmevanLog.Log("AdZoneInit", "Done");
        }

        public static void Initialize()
        {
            _initializeAdZoneSDK(true);
        }
    }

}
