using UnityEngine;

public class AndroidHelp {
	/// <summary>
	/// Layout is authored for a 640-wide reference, so 320 on a 1080-wide screen becomes 540.
	/// </summary>
	public static float Rescale_Width(float width) {
		return width * Screen.width / 640F;
	}
	
	/// <summary>
	/// Heights scale against a 960-tall reference, so 480 on a 1920-tall screen becomes 960.
	/// </summary>
	public static float Rescale_Height(float height) {
		return height * Screen.height / 960F;
	}
	
	//NOTE: always return true to make sure the project can be compiled
	public static bool IsAndroid() {
		return true;
	}
	
	//NOTE: always return false to make sure the project can be compiled
	public static bool IsIPad() {
		return false;
	}
	
	/*****************
	 * return true: you should register new APN id to server
	 * return false: your client have registered new APN id to server
	 ****************/
	public static bool TryToRegisterAPNS(string target_url) {
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
			using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity")) {
					// Only a result of exactly 1 asks for registration. Any other value returns
					// false.
					int r = activity.Call<int>("TryToRegisterAPNS", target_url, SystemInfo.deviceUniqueIdentifier);
					if (r == 1) {
						return true;
					}
					return false;
				}
			}			
		}
		// Off Android this always reports that registration is still needed.
		return true;
	}
	
	public static void hideAdPermanentely() {
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJNI.AttachCurrentThread();
			using (var unity_player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (var activity = unity_player.GetStatic<AndroidJavaObject>("currentActivity")) {
					activity.Call("hideAdPermanentely");
				}
			}			
		}
	}
	
	/// <summary>
	/// Call every frame. GetKeyDown is true only on the frame the back key goes down, so one press
	/// opens one dialog. The object named here must handle AlertView_Callback_Exit.
	/// </summary>
	public static void CheckAndroidSystemButtons(GameObject callback_object) {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            EtcModule.AlertView("Alert", "Do you really want to quit?", "Cancel", "Quit", callback_object.name, "AlertView_Callback_Exit", string.Empty);
		}
	}
}
