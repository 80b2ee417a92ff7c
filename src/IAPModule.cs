/*
 * Forwards in-app purchase calls to a Java singleton returned by the static GetInstance of a Java
 * IAPModule class, fetching it again on every call. In the editor each method returns at once, and
 * CanMakePayment reports true there.
 */
using UnityEngine;

public class IAPModule {
	
	public static AndroidJavaObject GetIAPModule() {
        AndroidJNI.AttachCurrentThread();
        AndroidJavaClass cls = new AndroidJavaClass("net.dalsatix.ipetjames.IAPModule");
        AndroidJavaObject module = cls.CallStatic<AndroidJavaObject>("GetInstance");
		return module;
	}

	public static void TryToBuyPaidShopItem(string iap_productid) {
		if (Application.isEditor) {
			return;
		}
		AndroidJavaObject module = GetIAPModule();
		module.Call("TryToBuyPaidShopItem", iap_productid);
	}
	
	public static void VerifyReceiptCompleted() {
		if (Application.isEditor) {
			return;
		}
		AndroidJavaObject module = GetIAPModule();
		module.Call("VerifyReceiptCompleted");
	}
	
	public static void GetPaidShopItemPrice(string iap_productid) {
		if (Application.isEditor) {
			return;
		}
		AndroidJavaObject module = GetIAPModule();
		module.Call("GetPaidShopItemPrice");
	}

	public static bool CanMakePayment() {
		if (Application.isEditor) {
			return true;
		}
		AndroidJavaObject module = GetIAPModule();
		// The Java side answers with an int: 1 means payment is possible, and any other value
		// means it is not.
		int result = module.Call<int>("CanMakePayment");
		if (result == 1) {
			return true;
		}
		return false;
	}
}
