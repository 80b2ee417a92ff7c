/*
 * Asks the current Android activity to run StartMoreGames, with no platform or editor check first.
 */
using UnityEngine;

public class Moregames {

    public static void ShowMoreGames() {
        AndroidJNI.AttachCurrentThread();
        using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity")) {
                activity.Call("StartMoreGames");
            }
        }
    }
}
