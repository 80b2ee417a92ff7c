/*
 * Keeps the shop catalogue and runs both purchase flows through static state that every caller
 * shares. Create loads the cached catalogue from a file and then asks the server for a newer
 * revision. ParseShopData refills paid_shop_items and shop_items and rebuilds the two shop
 * actions, and store prices are then requested from IAPModule. Each request goes out through a
 * Try* helper tagged with a WebCallType, and WebCallResult routes each reply by that tag to its
 * _Ack method. A paid purchase moves buy_paidshopitem_step from None through server start, store
 * payment and receipt verification, then back to None. A plain purchase uses buy_shopitem_step the
 * same way.
 */
using UnityEngine;

[System.Serializable]
public class
ShopManager
{
	[System.NonSerialized]
	public static EltatorControl eltator_control;
	/// <summary>
	/// Set only by ParseShopData and sent with each GetShopData request; it stays 0 until a
	/// catalogue has been parsed.
	/// </summary>
	[System.NonSerialized]
	public static int shop_revision_id;
	[System.NonSerialized]
	public static UnityScript.Lang.Array paid_shop_items = new UnityScript.Lang.Array();
	[System.NonSerialized]
	public static UnityScript.Lang.Array shop_items = new UnityScript.Lang.Array();
	[System.NonSerialized]
	public static Action_Shop action_shop;
	[System.NonSerialized]
	public static Action_PaidShop action_paidshop;
	/// <summary>
	/// Set by BuyPaidShopItem and read by the later steps of the paid flow, so it must not change
	/// while buy_paidshopitem_step is not None.
	/// </summary>
	[System.NonSerialized]
	public static PaidShopItem current_buy_paidshopitem;
	/// <summary>
	/// Becomes true only when a PaymentInfoCompleted callback arrives; nothing here sets it back to
	/// false.
	/// </summary>
	[System.NonSerialized]
	public static bool paidshop_item_prepared;
	/// <summary>
	/// While either step field is not None, a new purchase of that kind is refused.
	/// </summary>
	[System.NonSerialized]
	public static BuyPaidShopItemStep buy_paidshopitem_step;
	[System.NonSerialized]
	public static BuyShopItemStep buy_shopitem_step;
	
	/// <summary>
	/// Must run after EltatorControl exists, because every web call and ParseShopData use
	/// eltator_control and the two shop actions fetched here.
	/// </summary>
	public static void Create()
	{
		eltator_control = EltatorControl.GetInstance();
		action_shop = (Action_Shop)eltator_control.GetAction(ActionType.Shop);
		action_paidshop = (Action_PaidShop)eltator_control.GetAction(ActionType.PaidShop);
		
		buy_paidshopitem_step = BuyPaidShopItemStep.None;
		buy_shopitem_step = BuyShopItemStep.None;
		// The file is read first so that the web request carries the cached revision id instead of
		// 0.
		ReadShopDataFromFile();
		// With no network the cached catalogue, if there is one, stays in use.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			TryReadShopDataFromWeb();
		}
	}
	
	public static bool ReadShopDataFromFile()
	{
		string contents = null;
		contents = FileUtils.ReadAllText("/shop_data.txt");
		// A missing or empty cache file gives false and leaves the item lists as they were.
		if(string.IsNullOrEmpty(contents))
		{
			UnityEngine.Debug.Log("ReadShopDataFromFile fail");
			return false;
		}
		
		UnityEngine.Debug.Log("ReadShopDataFromFile success");
		JSONObject json_data = new JSONObject(contents);
		ParseShopData(json_data);
		return true;
	}
	
	public static void WriteShopDataToFile(string text)
	{
		// The raw server reply is stored, so ReadShopDataFromFile parses the same format with
		// ParseShopData.
		FileUtils.WriteAllText("/shop_data.txt", text);
		UnityEngine.Debug.Log("WriteShopDataFile");
	}
	
	public static void TryReadShopDataFromWeb()
	{
		TryWebCall("/ipet_eltator/GetShopData?protocol_version=1&revision_id="+shop_revision_id.ToString(), WebCallType.GetShopData);
	}
	
	public static void GetShopData_Ack(WebCallDelegate @delegate)
	{
		// A failed call gives text with no "result" field, and that ends here with only a log
		// line.
		JSONObject result_json = new JSONObject(@delegate.www.text);
		JSONObject json_data_result = null;
		
		json_data_result = result_json.GetField("result");
		if(json_data_result == null)
		{
			Debug.Log("webcall fail : GetShopData_Ack");
			return;
		}
		
		// Only "update" and "latest" are accepted; any other result leaves the current catalogue
		// unchanged.
		if(json_data_result.str != "update" && json_data_result.str != "latest")
		{
			Debug.Log("GetShopData fail : "+json_data_result.str);
			return;
		}
		
		// On "latest" the catalogue already loaded from file is kept, and only prices are
		// requested.
		if(json_data_result.str == "latest")
		{
			Debug.Log("cached shop data is latest");
			TryReadPaidShopItemsPriceString();
			return;
		}
		
		UnityEngine.Debug.Log("ReadShopDataFromWeb success");
		// The cache is overwritten only when the new data parses, so a reply missing a required
		// field leaves the file as it was.
		if(ParseShopData(result_json))
		{
			WriteShopDataToFile(@delegate.www.text);
			TryReadPaidShopItemsPriceString();
		}
	}
	
	public static void TryReadPaidShopItemsPriceString()
	{
		// Builds a JSON array of product ids: items "a" and "b" give ["a","b"], and an empty list
		// gives [].
		string shopitem_string_json= "[";
		int i = 0;
		foreach(PaidShopItem item in paid_shop_items)
		{
			if(i > 0)
				shopitem_string_json += ",";
			
			shopitem_string_json += "\"" + item.iap_productid + "\"";
			i++;
		}
		shopitem_string_json += "]";
		
		IAPModule.GetPaidShopItemPrice(shopitem_string_json);
	}
	
	public static void TryLoadIconTexture(object local_url, WebCallType call_type, object item)
	{
		// user_data2 carries the item so that WebCallResult can attach the loaded texture to it.
		WebCallDelegate @delegate = new WebCallDelegate((string)local_url, eltator_control.gameObject, "WebCall_For_ShopManager");
		@delegate.user_data = call_type;
		@delegate.user_data2 = item;
		WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().LoadTextureFromWWWorCache(@delegate));	
	}
	
	public static void TryWebCall(object local_url, WebCallType call_type)
	{
		WebCallDelegate @delegate = new WebCallDelegate((string)local_url, eltator_control.gameObject, "WebCall_For_ShopManager");
		@delegate.user_data = call_type;
		WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().WebCall(@delegate));	
	}
	
	public static void TryWebCallPost(object local_url, WebCallType call_type, WWWForm form)
	{
		WebCallDelegate @delegate = new WebCallDelegate((string)local_url, eltator_control.gameObject, "WebCall_For_ShopManager");
		@delegate.user_data = call_type;
		WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().WebCallPost(@delegate, form));
	}
	
	/// <summary>
	/// Reads back the WebCallType that the Try* helper stored in user_data and passes the reply to
	/// the handler for that type.
	/// </summary>
	public static void WebCallResult(WebCallDelegate @delegate)
	{
		// A failed web call reaches its _Ack too: its reply has no result, so the purchase step
		// goes back to None there.
		WebCallType call_type = (WebCallType)@delegate.user_data;	
		
		JSONObject json_data_www_result = null;
		JSONObject json_data_result = null;
		PaidShopItem paidshop_item = null;
		ShopItem shop_item = null;
		JSONObject json_data_revision_id = null;
		JSONObject json_data_carrot = null;
		
		switch(call_type)
		{
		case WebCallType.GetShopData:
			GetShopData_Ack(@delegate);
			break;
			
		case WebCallType.LoadIcon_PaidShopItem:
			// A texture that failed to load tests false, so the item keeps its previous icon.
			if(@delegate.tex)
			{
				paidshop_item = (PaidShopItem)@delegate.user_data2;
				paidshop_item.icon_texture = @delegate.tex;
			}
			break;
			
		case WebCallType.LoadIcon_ShopItem:
			if(@delegate.tex)
			{
				shop_item = (ShopItem)@delegate.user_data2;
				shop_item.icon_texture = @delegate.tex;
			}
			break;
			
		case WebCallType.BeginBuyPaidShopItem:
			BeginBuyPaidShopItem_Ack(@delegate);
			break;		
			
		// Both verify types share one handler, since their replies carry the same fields.
		case WebCallType.IAP_VerifyReceipt:
		case WebCallType.IAP_VerifyReceipt_Android:
			IAP_VerifyReceipt_Ack(@delegate);
			break;
			
		case WebCallType.CancelBuyPaidShopItem:
			CancelBuyPaidShopItem_Ack(@delegate);
			break;
			
		case WebCallType.BuyShopItem:
			BuyShopItem_Ack(@delegate);
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Needs revision_id, paid_shop_items and shop_items all present, or it returns false and
	/// changes nothing. Each item block holds a header and a list, and every list entry is parsed
	/// against that header.
	/// </summary>
	public static bool ParseShopData(JSONObject json_data)
	{
		JSONObject json_data_revision_id = null;
		JSONObject json_data_paidshop_item = null;
		JSONObject json_data_shop_item = null;
		
		json_data_revision_id = json_data.GetField("revision_id");
		json_data_paidshop_item = json_data.GetField("paid_shop_items");
		json_data_shop_item = json_data.GetField("shop_items");
		
		if(json_data_revision_id == null
		|| json_data_paidshop_item == null
		|| json_data_shop_item == null)
		{
			UnityEngine.Debug.LogError("parse shop data error");
			return false;
		}
		
		// The revision number is read as a JSON number and truncated to an int.
		shop_revision_id = (int)json_data_revision_id.n;
		
		JSONObject json_data_header  = null;
		JSONObject json_data_list = null;
		
		// Both lists are emptied only after the checks above pass, so a parse replaces the
		// catalogue and does not append to it.
		paid_shop_items.Clear();
		shop_items.Clear();
		
		json_data_header = json_data_paidshop_item.GetField("header");
		json_data_list = json_data_paidshop_item.GetField("list");
		
		for(int i = 0; i < json_data_list.list.Count; i++)
		{
			PaidShopItem item = new PaidShopItem();
			// An entry whose Parse returns false is skipped, and the rest of the list still loads.
			if(item.Parse(json_data_header, (JSONObject)json_data_list.list[i]))
				paid_shop_items.Add(item);
		}

		json_data_header = json_data_shop_item.GetField("header");
		json_data_list = json_data_shop_item.GetField("list");
		
		for(int i = 0; i < json_data_list.list.Count; i++)
		{
			ShopItem item = new ShopItem();
			if(item.Parse(json_data_header, (JSONObject)json_data_list.list[i]))
			{
				// Items whose app_version is greater than 3 are left out of shop_items.
				if(item.app_version <= 3)
					shop_items.Add(item);
			}
		}
		
		UnityEngine.Debug.Log("parse shop data : revision_id("+shop_revision_id.ToString()+")"
			+" paid("+paid_shop_items.Count.ToString()+")"
			+" shop("+shop_items.Count.ToString()+")");
		
		// The shop actions are rebuilt after each successful parse, so their contents follow the
		// lists above.
		action_shop.MakeShopItems();
		action_paidshop.MakePaidShopItems();
		return true;
	}
	
	/// <summary>
	/// Returns the first item with a matching name, or null if none matches.
	/// </summary>
	public static PaidShopItem FindPaidShopItem(string name)
	{
		foreach(PaidShopItem item in paid_shop_items)
		{
			if(item.name == name)
				return item;
		}
		return null;
	}
	
	public static PaidShopItem FindPaidShopItem_By_IAP_ProductID(string iap_productid)
	{
		foreach(PaidShopItem item in paid_shop_items)
		{
			if(item.iap_productid == iap_productid)
				return item;
		}
		return null;
	}
	
	public static void BuyPaidShopItem(PaidShopItem paid_shop_item)
	{
		// Only one paid purchase can be open at a time; a second request is logged and dropped.
		if(buy_paidshopitem_step != BuyPaidShopItemStep.None)
		{
			UnityEngine.Debug.Log("payment transaction is already opend : "+buy_paidshopitem_step.ToString());
			return;
		}

		buy_paidshopitem_step = BuyPaidShopItemStep.StartReq;
		// Stored before the request goes out, because later steps read it instead of the argument.
		current_buy_paidshopitem = paid_shop_item;
		TryWebCall("/ipet_eltator/BeginBuyPaidShopItem?protocol_version=1&id=" + UserData.user_id + "&platform=" + UserData.platform + "&item=" + paid_shop_item.name, WebCallType.BeginBuyPaidShopItem);
		// The activity indicator stays up until one of the later handlers hides it on success or
		// failure.
		EtcModule.ShowActivityIndicator();
	}
	
	public static void BeginBuyPaidShopItem_Ack(WebCallDelegate @delegate)
	{
		// The code(n) alerts tell the failure points apart: 0 and 1 here, 2 in the store callback,
		// and 3 to 5 in receipt verification.
		buy_paidshopitem_step = BuyPaidShopItemStep.StartAck;
		
		JSONObject json_data_www_result = new JSONObject(@delegate.www.text);
		JSONObject json_data_result = null;
		
		json_data_result = json_data_www_result.GetField("result");
		if(json_data_result == null)
		{
			Debug.Log("BeginBuyPaidShopItem webcall fail");
			buy_paidshopitem_step = BuyPaidShopItemStep.None;
			EtcModule.HideActivityIndicator();
			EtcModule.AlertView("","Making a purchase fails : code(0)","ok", "","","","");
			return;
		}
		
		if(json_data_result.str != "success")
		{
			Debug.Log("BeginBuyPaidShopItem fail : "+json_data_result.str);
			buy_paidshopitem_step = BuyPaidShopItemStep.None;
			EtcModule.HideActivityIndicator();
			EtcModule.AlertView("","Making a purchase fails : code(1)","ok", "","","","");
			return;
		}
		
		Debug.Log("BeginBuyPaidShopItem success");
		// The server has accepted the start, so the store payment is requested for this item's
		// product id.
		buy_paidshopitem_step = BuyPaidShopItemStep.PaymentReq;
		IAPModule.TryToBuyPaidShopItem(current_buy_paidshopitem.iap_productid);
		
	}
	
	/// <summary>
	/// Dispatches store messages on their "method" field: Payment continues a purchase, PaymentInfo
	/// fills one price, and PaymentInfoCompleted marks prices as ready.
	/// </summary>
	public static void IAPModule_Callback(string data)
	{
		UnityEngine.Debug.Log("IAPModule_Callback : "+data);
		
		JSONObject json_data_iapmodule = new JSONObject(data);
		JSONObject json_data_method = null;
		JSONObject json_data_result = null;
		
		json_data_method = json_data_iapmodule.GetField("method");
		
		if(json_data_method.str == "Payment")
		{
			buy_paidshopitem_step = BuyPaidShopItemStep.PaymentAck;
			
			json_data_result = json_data_iapmodule.GetField("result");
			// Any payment result other than "success" resets the step and tells the server to
			// cancel the open purchase.
			if(json_data_result.str != "success")
			{
				buy_paidshopitem_step = BuyPaidShopItemStep.None;
				TryWebCall("/ipet_eltator/CancelBuyPaidShopItem?protocol_version=1&id=" + UserData.user_id + "&platform=" + UserData.platform, WebCallType.CancelBuyPaidShopItem);
				EtcModule.HideActivityIndicator();
				// A user cancel closes the purchase without an alert; other failures show code(2).
				if(json_data_result.str != "canceled")
					EtcModule.AlertView("","Making a purchase fails : code(2)","ok", "","","","");
				return;
			}
			
			buy_paidshopitem_step = BuyPaidShopItemStep.VerifyReceiptReq;
			WWWForm form = null;
			// On iOS the store's receipt_data string is posted unchanged.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				JSONObject json_data_encoded_data = json_data_iapmodule.GetField("receipt_data");

				UnityEngine.Debug.Log(current_buy_paidshopitem.name);
				
				form = new WWWForm();
				form.AddField("id", UserData.user_id);
				form.AddField("platform", UserData.platform);
				form.AddField("item", current_buy_paidshopitem.name);
				form.AddField("receipt_data", json_data_encoded_data.str);
				
				TryWebCallPost("/ipet_eltator/IAP_VerifyReceipt", WebCallType.IAP_VerifyReceipt, form);
				EtcModule.LogAnalyticsEvent("BuyPaidShopItem", "{\"item\":\""+current_buy_paidshopitem.name+"\"}");
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				JSONObject signeddata = json_data_iapmodule.GetField("signeddata");
				JSONObject signature = json_data_iapmodule.GetField("signature");

				Debug.Log("signeddata : "+signeddata.str);
				// On Android the signed data is Base64-encoded from UTF-8 before posting, so "ab"
				// is sent as "YWI=". The signature is sent as received.
				string encoded_signeddata = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(signeddata.str));
				
				form = new WWWForm();
				form.AddField("id", UserData.user_id);
				form.AddField("platform", UserData.platform);
				form.AddField("item", current_buy_paidshopitem.name);
				form.AddField("signeddata", encoded_signeddata);
				form.AddField("signature", signature.str);
				
				TryWebCallPost("/ipet_eltator/IAP_VerifyReceipt_Android", WebCallType.IAP_VerifyReceipt_Android, form);
				EtcModule.LogAnalyticsEvent("BuyPaidShopItem", "{\"item\":\""+current_buy_paidshopitem.name+"\"}");
			}
		}
		else if(json_data_method.str == "PaymentInfo")
		{
			JSONObject json_data_payment_info = json_data_iapmodule.GetField("payment_info");
			// A price message without payment_info, iap_productid or price_string is ignored.
			if(json_data_payment_info == null) return;
			JSONObject json_data_iap_productid = json_data_payment_info.GetField("iap_productid");
			JSONObject json_data_price_string = json_data_payment_info.GetField("price_string");
			if(json_data_iap_productid == null || json_data_price_string == null) return;

			// A product id not in paid_shop_items is ignored.
			PaidShopItem item = FindPaidShopItem_By_IAP_ProductID(json_data_iap_productid.str);
			if(item != null)
				item.price_string = json_data_price_string.str;
		}
		else if(json_data_method.str == "PaymentInfoCompleted")
		{
			paidshop_item_prepared = true;
		}
	}
	
	/// <summary>
	/// Only logs: the purchase step was already reset before the cancel request was sent.
	/// </summary>
	public static void CancelBuyPaidShopItem_Ack(WebCallDelegate @delegate)
	{
		JSONObject json_data_www_result = new JSONObject(@delegate.www.text);
		JSONObject json_data_result = null;
		
		json_data_result = json_data_www_result.GetField("result");
		if(json_data_result == null)
		{
			Debug.LogError("CancelBuyPaidShopItem webcall fail");
			return;
		}
		
		if(json_data_result.str != "success")
		{
			Debug.LogError("CancelBuyPaidShopItem fail : "+json_data_result.str);
			return;
		}
			
		UnityEngine.Debug.Log("CancelBuyPaidShopItem success");
	}
	
	public static void IAP_VerifyReceipt_Ack(WebCallDelegate @delegate)
	{
		UnityEngine.Debug.Log("WebCallType.IAP_VerifyReceipt");
		// Any failure below resets the step to None, hides the indicator and shows code(3),
		// code(4) or code(5).
		buy_paidshopitem_step = BuyPaidShopItemStep.VerifyReceiptAck;
		
		JSONObject json_data_www_result = new JSONObject(@delegate.www.text);
		JSONObject json_data_result = null;
		
		json_data_result = json_data_www_result.GetField("result");
		if(json_data_result == null)
		{
			buy_paidshopitem_step = BuyPaidShopItemStep.None;
			Debug.LogError("verify receipt webcall fail : ");
			EtcModule.HideActivityIndicator();
			EtcModule.AlertView("","Making a purchase fails : code(3)","ok", "","","","");
			return;
		}
		
		if(json_data_result.str != "success")
		{
			buy_paidshopitem_step = BuyPaidShopItemStep.None;
			Debug.LogError("verify receipt fail : "+json_data_result.str);
			EtcModule.HideActivityIndicator();
			EtcModule.AlertView("","Making a purchase fails : code(4)","ok", "","","","");
			return;
		}
		
		JSONObject json_data_revision_id = null;
		JSONObject json_data_carrot = null;
		
		json_data_revision_id = json_data_www_result.GetField("revision_id");
		json_data_carrot = json_data_www_result.GetField("carrot");
		
		if(json_data_revision_id == null || json_data_carrot == null )
		{
			buy_paidshopitem_step = BuyPaidShopItemStep.None;
			Debug.LogError("verify receipt invalid response data");
			EtcModule.HideActivityIndicator();
			EtcModule.AlertView("","Making a purchase fails : code(5)","ok", "","","","");
			return;	
		}
		
		// The step is back to None before the store is told that verification has completed.
		buy_paidshopitem_step = BuyPaidShopItemStep.None;
		IAPModule.VerifyReceiptCompleted();
		// The server reply sets the user's revision and carrot count directly; it does not add to
		// the local values.
		UserData.revision_id = (int)json_data_revision_id.n;
		UserData.carrot = (int)json_data_carrot.n;
		
		EtcModule.HideActivityIndicator();
		AndroidHelp.hideAdPermanentely();
		Debug.Log("verify recipt success : revision_id("+json_data_revision_id.str+") carrot(" + json_data_carrot.str+")");
		EtcModule.AlertView("", "Purchase has been completed.", "ok", "", "", "", "");
		EltatorControl.GetInstance().PlayAudioOneShot(EltatorSound.GetInstance().purchase);
	}
	
	public static ShopItem FindShopItem(string name)
	{
		foreach(ShopItem item in shop_items)
		{
			if(item.name == name)
				return item;
		}
		return null;
	}
	
	public static void BuyShopItem(ShopItem shop_item)
	{
		// A null item returns at once, leaving the step unchanged.
		if(shop_item == null) return;
		
		// Only one plain purchase can be open at a time.
		if(buy_shopitem_step != BuyShopItemStep.None)
		{
			Debug.Log("buy shopitem transaction already opend");
			return;
		}
		
		buy_shopitem_step = BuyShopItemStep.BuyReq;
		
		WWWForm form = new WWWForm();
		form.AddField("id", UserData.user_id);
		form.AddField("platform", UserData.platform);
		form.AddField("item", shop_item.name);
		TryWebCallPost("/ipet_eltator/BuyShopItem", WebCallType.BuyShopItem, form);
		EtcModule.ShowActivityIndicator();
		
		EtcModule.LogAnalyticsEvent("BuyShopItem", "{\"item\":\""+shop_item.name+"\"}");
	}
	
	public static void BuyShopItem_Ack(WebCallDelegate @delegate)
	{
		// The indicator is hidden first, so it closes on every path through this handler.
		EtcModule.HideActivityIndicator();
		
		JSONObject json_data_www_result = new JSONObject(@delegate.www.text);
		JSONObject json_data_result = null;
		
		json_data_result = json_data_www_result.GetField("result");
		if(json_data_result == null)
		{
			buy_shopitem_step = BuyShopItemStep.None;
			Debug.LogError("BuyShopItem_Ack : webcall error");
			return;
		}
		
		if(json_data_result.str != "success")
		{
			buy_shopitem_step = BuyShopItemStep.None;
			Debug.LogError("buy item failed:"+json_data_result.str);
			return;
		}
		
		JSONObject json_data_revision_id = null;
		JSONObject json_data_carrot = null;
		JSONObject json_data_purchased_items = null;
		
		json_data_revision_id = json_data_www_result.GetField("revision_id");
		json_data_carrot = json_data_www_result.GetField("carrot");
		json_data_purchased_items = json_data_www_result.GetField("purchased_items");
		
		// These fields are used without a null check once the result is "success".
		UserData.revision_id = (int)json_data_revision_id.n;
		UserData.carrot = (int)json_data_carrot.n;
		UserData.AddPurchasedItem(json_data_purchased_items);

		buy_shopitem_step = BuyShopItemStep.None;
		Debug.Log("BuyShopItem success");
	}
	
	[System.Serializable]
	public enum WebCallType{
		GetShopData,
		LoadIcon_PaidShopItem,
		LoadIcon_ShopItem,
		BeginBuyPaidShopItem,
		IAP_VerifyReceipt,
		IAP_VerifyReceipt_Android,
		CancelBuyPaidShopItem,
		
		BuyShopItem,
	}
	
	[System.Serializable]
	public enum BuyPaidShopItemStep{
		None,
		StartReq,
		StartAck,
		
		PaymentReq,
		PaymentAck,
		
		VerifyReceiptReq,
		VerifyReceiptAck,
	}
	
	[System.Serializable]
	public enum BuyShopItemStep{
		None,
		BuyReq,
		BuyAck,
	}
}
