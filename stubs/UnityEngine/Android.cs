// Stand-in for the app's Java side reached through AndroidJNI: the activity (dialogs, ads, store link, push registration) and the store and voice modules; every call is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The open AlertView dialog (callback object, method and data), until the example answers it.</summary>
		public static string[] open_alert;
		/// <summary>Only a test sets this: the store then answers a purchase as paid.</summary>
		public static bool store_pays;
		static List<(string, string, string)> messages = new List<(string, string, string)>();

		protected string class_name;

		internal AndroidJavaObject(string class_name) { this.class_name = class_name; }

		public void Dispose() { }

		public T GetStatic<T>(string field)
		{
			return (T)(object)new AndroidJavaObject(class_name + "." + field);
		}

		public T CallStatic<T>(string method, params object[] args)
		{
			Engine.Print("android: " + class_name + "." + method + "(" + string.Join(", ", args) + ")");
			return (T)(object)new AndroidJavaObject(class_name + "." + method + "()");
		}

		public void Call(string method, params object[] args) { Call<int>(method, args); }

		public T Call<T>(string method, params object[] args)
		{
			Engine.Print("android: " + class_name + "." + method + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
			int answer = 0;
			if (method == "AlertView") open_alert = new[] { (string)args[4], (string)args[5], (string)args[6] };
			else if (method == "TryToRegisterAPNS" || method == "CanMakePayment") answer = 1;
			else if (method == "TryToBuyPaidShopItem")
				messages.Add(("eltator", "IAPModule_Callback", store_pays
					? "{\"method\":\"Payment\",\"result\":\"success\",\"signeddata\":\"{\\\"productId\\\":\\\"" + args[0] + "\\\"}\",\"signature\":\"stand-in\"}"
					: "{\"method\":\"Payment\",\"result\":\"failed\"}"));
			return (T)(object)answer;
		}

		/// <summary>The example answers the open dialog: the callback gets {"result":...,"user_data":...}, the callback data as it was given when it is JSON, else as a string.</summary>
		public static void AnswerAlert(string result)
		{
			string[] alert = open_alert;
			open_alert = null;
			if (alert != null && alert[0] != "")
				messages.Add((alert[0], alert[1], "{\"result\":\"" + result + "\",\"user_data\":" + (alert[2].StartsWith("{") ? alert[2] : "\"" + alert[2].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") + "}"));
		}

		/// <summary>What the Java side sent (UnitySendMessage) reaches the game at the start of the next frame.</summary>
		internal static void Deliver()
		{
			foreach ((string target, string method, string arg) in messages.ToList())
			{
				messages.Remove((target, method, arg));
				GameObject go = GameObject.Find(target);
				if (go) go.SendMessage(method, arg);
			}
		}

		internal static void Reset() { messages.Clear(); open_alert = null; store_pays = false; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name) : base(class_name) { }
	}
}
