using UnityEngine;

public class Moregames {

    /// <summary>
    /// There is no platform check here, so call this only on Android.
    /// </summary>
    public static void ShowMoreGames() {
        AndroidJNI.AttachCurrentThread();
        using (var zero = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var one = zero.GetStatic<AndroidJavaObject>("currentActivity")) {
                one.Call("StartMoreGames");
            }
        }
    }
}
