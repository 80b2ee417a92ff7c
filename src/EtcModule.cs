/*
 * Wraps native Android features and a few plain helpers. Each native method runs only when the app
 * is on Android and does nothing elsewhere. It attaches the current thread to the Java VM, gets
 * UnityPlayer.currentActivity, and calls a Java method of the same name on that activity. No state
 * is shared between calls. The helpers pick random integers, test points against rectangles, store
 * high scores in PlayerPrefs and report the device identifier.
 */
using UnityEngine;

// etc-related module of ios/android platform

/*
*   AndroidHelp.cs
*   EtcModule.cs
*   IAPModule.cs
*   Moregames.cs
*   Nullable.cs
*   VoiceMan.cs
*   adModule.cs
*/

public class EtcModule {

    /// <summary>
    /// All seven strings go to the activity's AlertView unchanged. The callback target and method
    /// are passed as names, not as object references.
    /// </summary>
    public static void AlertView(string title, string msg, string cancel_button_title, string other_button_title, string callback_target, string callback_method, string callback_data)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // JNI calls need the calling thread attached to the Java VM, so every native method
            // here repeats this step before touching Java objects.
            AndroidJNI.AttachCurrentThread();
            // The using blocks release the Java class and activity references as soon as the
            // single call returns.
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("AlertView", title, msg, cancel_button_title, other_button_title, callback_target, callback_method, callback_data);
                }
            }
        }
        return;
    }

    public static void ShowActivityIndicator()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("ShowActivityIndicator");
                }
            }
        }
        return;
    }

    public static void HideActivityIndicator()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("HideActivityIndicator");
                }
            }
        }
        return;
    }

    public static void LogAnalyticsEvent(string ev, string param)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("LogAnalyticsEvent", ev, param);
                }
            }
        }
        return;
    }

    public static int IntRandom(int begin, int end)
    {
        // Unity's float Random.Range includes its maximum, so flooring a value in [begin, end +
        // 0.9] gives every integer from begin to end. For example, begin 1 and end 3 draw from [1,
        // 3.9], and flooring yields 1, 2 or 3.
        return Mathf.FloorToInt(Random.Range((float)begin, end + 0.9f));
    }

    public static bool PtInRect(Rect rect, Vector2 pt)
    {
        // Edges count as inside. For rect (0,0,10,10), the point (10,5) passes because only values
        // strictly beyond xMax or yMax are rejected.
        if (pt.x < rect.x || pt.y < rect.y || pt.x > rect.xMax || pt.y > rect.yMax)
        {
            return false;
        }
        return true;
    }

    public static bool InvYPtInRect(Rect rect, Vector2 pt)
    {
        // Turns a bottom-origin y into a top-origin row before testing: with Screen.height 960,
        // pt.y 0 becomes 959. The x axis and the edge rules stay as in PtInRect.
        if (pt.x < rect.x || (Screen.height - pt.y - 1) < rect.y || pt.x > rect.xMax || (Screen.height - pt.y - 1) > rect.yMax)
        {
            return false;
        }
        return true;
    }

    public static void EnableIdleTimer()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("EnableIdleTimer");
                }
            }
        }
        return;
    }

    public static void DisableIdleTimer()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("DisableIdleTimer");
                }
            }
        }
        return;
    }

    public static void SaveHighScore(string game, int score)
    {
        // The stored value is always replaced, even by a lower score. The key is the game name
        // followed by "_highscore".
        PlayerPrefs.SetInt(game + "_highscore", score);
    }

    public static int GetHighScore(string game)
    {
        // Reads the same key SaveHighScore writes and returns 0 when nothing has been saved for
        // that game.
        return PlayerPrefs.GetInt(game + "_highscore", 0);
    }

    public static void OpenStoreLink()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    activity.Call("OpenStoreLink");
                }
            }
        }
        return;
    }
	
	public static string GetUDID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
