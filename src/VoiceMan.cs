/*
 * Holds a recording lock in static state and mirrors it to a Java VoiceMan singleton on Android. A
 * zero duration locks with no timed release. A positive one sets unlock_time to Time.time plus the
 * duration. UnlockRecord refuses while that time is still ahead, and UpdateRecordLock performs the
 * release once it has passed.
 */
using UnityEngine;

public class VoiceMan
{
    private static bool record_locked = false;
    private static float unlock_time = 0;

    public static void Init() {
        record_locked = false;
        unlock_time = 0;
    }

    public static void StartRecord() {
        // auto work on ios platform
    }

    public static void LockRecord(float dur) {
        // When already locked, the native lock is not repeated; only the timer changes. A duration
        // of 0 clears it, and a running timer is only extended. For example, locking at t=10 for 5
        // gives 15, and a later lock at t=12 for 2 gives 14, which is ignored. An untimed lock
        // gets its first expiry here.
        if (record_locked) {
            if (dur == 0) {
                unlock_time = 0;
            } else if (unlock_time != 0) {
                float new_unlock_time = Time.time + dur;
                if (new_unlock_time > unlock_time) {
                    unlock_time = new_unlock_time;
                }
            } else {
                unlock_time = Time.time + dur;
            }
            return;
        }

        if (Application.platform == RuntimePlatform.Android) {
            AndroidJNI.AttachCurrentThread();
            using (var cls = new AndroidJavaClass("net.dalsatix.ipetjames.VoiceMan")) {
                using (var module = cls.CallStatic<AndroidJavaObject>("GetInstance")) {
                    module.Call("LockRecord");
                }
            }
        }

        record_locked = true;
        if (dur == 0) {
            unlock_time = 0;
        } else {
            unlock_time = Time.time + dur;
        }
    }

    public static void UnlockRecord() {
        if (record_locked) {
            // An unlock_time of 0 is always in the past, so an untimed lock is released by any
            // call.
            if (Time.time < unlock_time) {
                return;
            }
        }

        if (Application.platform == RuntimePlatform.Android) {
            AndroidJNI.AttachCurrentThread();
            using (var cls = new AndroidJavaClass("net.dalsatix.ipetjames.VoiceMan")) {
                using (var module = cls.CallStatic<AndroidJavaObject>("GetInstance")) {
                    module.Call("UnlockRecord");
                }
            }
        }

        record_locked = false;
    }

    public static void CreateVoiceMan()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJNI.AttachCurrentThread();
            using (var cls = new AndroidJavaClass("net.dalsatix.ipetjames.VoiceMan")) {
                using (var module = cls.CallStatic<AndroidJavaObject>("GetInstance")) {
                    module.Call("CreateVoiceMan");
                }
            }
        }
    }

    public static void UpdateRecordLock() {
        if (!record_locked) {
            return;
        }

        // With unlock_time 0 the lock stays until UnlockRecord is called directly. Resetting it to
        // 0 after release matches that untimed state.
        if (unlock_time != 0) {
            if (Time.time >= unlock_time) {
                UnlockRecord();
                unlock_time = 0;
            }
        }
    }
}
