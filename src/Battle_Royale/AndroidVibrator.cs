/*
 * Drives the Android vibrator service through JNI. Static fields fetch the UnityPlayer class, its
 * current activity and the "vibrator" system service, then each call is forwarded to that Java
 * object.
 */
using UnityEngine;

namespace Battle_Royale
{
    public class AndroidVibrator : IVibrator
    {
        /// <summary>
        /// Static initializers run in textual order, so each field depends on the one above it.
        /// </summary>
        public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

        public void Vibrate(long milliseconds)
        {
            // Passes the duration straight to Java vibrate(long).
            vibrator.Call("vibrate", milliseconds);
        }

        public void Cancel()
        {
            vibrator.Call("cancel");
        }
    }
}
