/*
 * ShowAd and HideAd call showAd and hideAd on the current activity. They return early only in the
 * editor; otherwise they always go through JNI, with no Android check.
 */
using UnityEngine;

public class adModule {
	public static void ShowAd() {
		if (Application.isEditor) {
			return;
		}
        AndroidJNI.AttachCurrentThread();
        using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity")) {
                activity.Call("showAd");
            }
        }
        return;
	}
	
	public static void HideAd() {
		if (Application.isEditor) {
			return;
		}
        AndroidJNI.AttachCurrentThread();
        using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity")) {
                activity.Call("hideAd");
            }
        }
        return;
	}
}
