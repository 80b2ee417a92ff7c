using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Player state for the pet: device id, currency, purchased items and worn costume items. All of it
/// is static and shared by the whole game.
/// </summary>
[System.Serializable]
public class UserData
{
	[System.Serializable]
	public enum WebCallType
	{
		GetUserData,
		RequestFreeCash,
		GetGameVersion,
	}

	[System.NonSerialized]
	public static EltatorControl eltator_control;

	[System.NonSerialized]
	public static int revision_id;

	[System.NonSerialized]
	public static string user_id;

	[System.NonSerialized]
	public static string platform;

	[System.NonSerialized]
	public static UnityScript.Lang.Array purchased_items = new UnityScript.Lang.Array();

	[System.NonSerialized]
	public static Boo.Lang.Hash costume_items = new Boo.Lang.Hash();

	[System.NonSerialized]
	public static Boo.Lang.Hash base_costume_items = new Boo.Lang.Hash();

	[System.NonSerialized]
	public static UnityScript.Lang.Array equiped_items = new UnityScript.Lang.Array();

	[System.NonSerialized]
	public static UnityScript.Lang.Array equiped_items_backup = new UnityScript.Lang.Array();

	[System.NonSerialized]
	public static int carrot;

	[System.NonSerialized]
	public static bool ads_permanently_hided;

	/// <summary>
	/// Must run after the EltatorControl instance exists, because costume items are collected from
	/// its children. Costume maps are built before equipped names are read, so ApplyEquipedData can
	/// resolve those names. Local files load first, so the game has data even offline.
	/// </summary>
	public static void Create()
	{
		eltator_control = EltatorControl.GetInstance();
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			user_id = EtcModule.GetUDID();
		}
		else
		{
			user_id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		}
		UnityEngine.RuntimePlatform runtimePlatform = UnityEngine.Application.platform;
		if (runtimePlatform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			platform = "ios";
		}
		else if (runtimePlatform == UnityEngine.RuntimePlatform.Android)
		{
			platform = "android";
		}
		else
		{
			platform = "sandbox";
		}
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("user_id : ", user_id));
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("platform : ", platform));
		// Hides every non-base costume item and shows every base item before any saved choice is
		// applied.
		PrepareCostumeItems();
		ReadUserDataFromFile();
		ReadEquipedDataFromFile();
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			// The request carries the revision_id read from file. If that file was missing, the
			// static default of 0 is sent.
			TryReadUserDataFromWeb();
		}
		// Applied with file data. Web replies arrive later through WebCallResult and do not
		// re-apply equipped items.
		ApplyEquipedData();
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			TryGetGameVersionFromWeb();
		}
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/RequestFreeCash?protocol_version=1&id=", user_id), "&platform="), platform), WebCallType.RequestFreeCash);
		}
	}

	/// <summary>
	/// Returns false on a missing or empty file and leaves all fields as they were. A non-empty
	/// file whose JSON lacks a required field is still reported as success.
	/// </summary>
	public static bool ReadUserDataFromFile()
	{
		string text = null;
		bool result;
		text = FileUtils.ReadAllText("/user_data.txt");
		if (string.IsNullOrEmpty(text))
		{
			UnityEngine.Debug.Log("ReadUserDataFromFile fail");
			result = false;
		}
		else
		{
			UnityEngine.Debug.Log("ReadShopDataFromFile success");
			JSONObject jSONObject = new JSONObject(text);
			ParseUserData(jSONObject);
			result = true;
		}
		return result;
	}

	public static void WriteUserDataToFile(string text)
	{
		FileUtils.WriteAllText("/user_data.txt", text);
		UnityEngine.Debug.Log("WriteUserDataFile");
	}

	public static void TryReadUserDataFromWeb()
	{
		TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/GetUserData?protocol_version=1&id=", user_id), "&revision_id="), revision_id.ToString()), "&platform="), platform), WebCallType.GetUserData);
	}

	public static void TryGetGameVersionFromWeb()
	{
		TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/GetGameVersion?platform=", platform), WebCallType.GetGameVersion);
	}

	public static void APNS_Callback(string param)
	{
		TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/RequestFreeCash?protocol_version=1&id=", user_id), "&platform="), platform), WebCallType.RequestFreeCash);
	}

	/// <summary>
	/// Results come back asynchronously. WWWUtil runs the request, and the delegate then calls
	/// "WebCall_For_UserData" on the EltatorControl object. call_type travels in user_data so
	/// WebCallResult knows how to parse the reply.
	/// </summary>
	public static void TryWebCall(object local_url, WebCallType call_type)
	{
		object @object = local_url;
		if (!(local_url is string))
		{
			@object = Boo.Lang.Runtime.RuntimeServices.Coerce(@object, typeof(string));
		}
		WebCallDelegate webCallDelegate = new WebCallDelegate((string)@object, ((UnityEngine.Component)eltator_control).gameObject, "WebCall_For_UserData");
		webCallDelegate.user_data = call_type;
		WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().WebCall(webCallDelegate));
	}

	/// <summary>
	/// Replaces equipped_items with the string values of a JSON array. Names are not checked
	/// against costume_items here; unknown names are skipped later in ApplyEquipedData.
	/// </summary>
	public static bool ReadEquipedDataFromFile()
	{
		string text = FileUtils.ReadAllText("/equiped_data.txt");
		bool flag;
		if (string.IsNullOrEmpty(text))
		{
			UnityEngine.Debug.Log("ReadEquipedDataFromFile fail");
			flag = false;
		}
		else
		{
			((System.Collections.CollectionBase)equiped_items).Clear();
			JSONObject jSONObject = new JSONObject(text);
			System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)jSONObject.list);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				object object2 = current;
				if (!(current is JSONObject))
				{
					object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(JSONObject));
				}
				JSONObject jSONObject2 = (JSONObject)object2;
				equiped_items.Add((object)jSONObject2.str);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)jSONObject2);
			}
			UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ReadEquipedDataFromFile success : ", ((System.Collections.CollectionBase)equiped_items).Count.ToString()));
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Writes equipped_items as a JSON array of strings, the same format ReadEquipedDataFromFile
	/// reads back.
	/// </summary>
	public static void WriteEquipedDataToFile()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.ARRAY);
		string text = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object object2 = current;
			if (!(current is string))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(string));
			}
			text = (string)object2;
			JSONObject jSONObject2 = new JSONObject(JSONObject.Type.STRING);
			jSONObject2.str = text;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)text);
			jSONObject.list.Add((object)jSONObject2);
		}
		FileUtils.WriteAllText("/equiped_data.txt", jSONObject.print());
		UnityEngine.Debug.Log("WriteEquipedDataToFile success");
	}

	/// <summary>
	/// Failed requests are ignored silently. Each successful reply must carry a "result" string
	/// field.
	/// </summary>
	public static void WebCallResult(WebCallDelegate @delegate)
	{
		if (!@delegate.result)
		{
			return;
		}
		WebCallType webCallType = (WebCallType)@delegate.user_data;
		JSONObject jSONObject = null;
		JSONObject jSONObject2 = null;
		JSONObject jSONObject3 = null;
		JSONObject jSONObject4 = null;
		JSONObject jSONObject5 = null;
		WebCallType webCallType2 = webCallType;
		if (webCallType2 == WebCallType.GetUserData)
		{
			jSONObject = new JSONObject(@delegate.www.text);
			jSONObject2 = jSONObject.GetField("result");
			// Only "update" carries new data. "latest" means the server's revision matches the
			// revision_id sent, and anything else is an error.
			if (jSONObject2.str != "update" && jSONObject2.str != "latest")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetUserData fail : ", jSONObject2.str));
			}
			else if (jSONObject2.str == "latest")
			{
				UnityEngine.Debug.Log("user shop data is latest");
			}
			else
			{
				UnityEngine.Debug.Log("ReadUserDataFromWeb success");
				// The raw reply is saved only after it parses, so the file always holds a full
				// user data object with the same shape.
				if (ParseUserData(jSONObject))
				{
					WriteUserDataToFile(@delegate.www.text);
				}
			}
		}
		else if (webCallType2 == WebCallType.RequestFreeCash)
		{
			jSONObject = new JSONObject(@delegate.www.text);
			jSONObject2 = jSONObject.GetField("result");
			if (jSONObject2.str != "success")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("RequestFreeCash fail:", jSONObject2.str));
			}
			else
			{
				jSONObject3 = jSONObject.GetField("carrot");
				jSONObject4 = jSONObject.GetField("revision_id");
				jSONObject5 = jSONObject.GetField("freecash");
				// The free cash reply overwrites carrot and revision_id but is not written to the
				// user data file.
				carrot = (int)jSONObject3.n;
				revision_id = (int)jSONObject4.n;
				eltator_control.ShowFreecashNotif((int)jSONObject5.n);
				UnityEngine.Debug.Log("RequestFreeCash success");
			}
		}
		else if (webCallType2 == WebCallType.GetGameVersion)
		{
			UnityEngine.Debug.Log(@delegate.www.text);
			jSONObject = new JSONObject(@delegate.www.text);
			jSONObject2 = jSONObject.GetField("result");
			if (jSONObject2.str != "success")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetGameVersion fail:", jSONObject2.str));
			}
			else
			{
				JSONObject jSONObject6 = jSONObject.GetField("version");
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetGameVersion : ", jSONObject6.n.ToString()));
				// Prompts when the server version is above 2. Equal or lower values, including
				// non-numeric 0, do nothing.
				if (!(jSONObject6.n <= 2f))
				{
					EtcModule.AlertView(string.Empty, "The new version is released. Would you like to update?", "cancel", "update", "eltator", "AlertView_GameVersion", string.Empty);
				}
			}
		}
	}

	/// <summary>
	/// Callback from the native alert. The "other" result opens the store.
	/// </summary>
	public static void AlertView_GameVersion(string param)
	{
		JSONObject jSONObject = new JSONObject(param);
		JSONObject field = jSONObject.GetField("result");
		if (!(field.str != "other"))
		{
			EtcModule.OpenStoreLink();
		}
	}

	/// <summary>
	/// revision_id, purchased_items and carrot must all be present, otherwise nothing is changed
	/// and false is returned. purchased_items holds a shared "header" plus a "list" of rows. Rows
	/// that fail PurchasedItem.Parse are dropped without failing the whole parse.
	/// </summary>
	public static bool ParseUserData(JSONObject json_data)
	{
		JSONObject field = json_data.GetField("revision_id");
		JSONObject field2 = json_data.GetField("purchased_items");
		JSONObject field3 = json_data.GetField("carrot");
		bool result;
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(field, null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(field2, null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(field3, null))
		{
			UnityEngine.Debug.LogError("parse user data error");
			result = false;
		}
		else
		{
			revision_id = (int)field.n;
			carrot = (int)field3.n;
			((System.Collections.CollectionBase)purchased_items).Clear();
			JSONObject jSONObject = null;
			JSONObject jSONObject2 = null;
			jSONObject = field2.GetField("header");
			jSONObject2 = field2.GetField("list");
			int num = 0;
			while (num < jSONObject2.list.Count)
			{
				PurchasedItem purchasedItem = new PurchasedItem();
				PurchasedItem purchasedItem2 = purchasedItem;
				JSONObject json = jSONObject;
				object obj = jSONObject2.list[num];
				object obj2 = obj;
				if (!(obj is JSONObject))
				{
					obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(JSONObject));
				}
				if (purchasedItem2.Parse(json, (JSONObject)obj2))
				{
					purchased_items.Add((object)purchasedItem);
				}
				num++;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Appends purchases without clearing, so a repeat purchase adds a duplicate entry. Each new
	/// item is equipped immediately and saved as the backup, so a later restore keeps it.
	/// </summary>
	public static void AddPurchasedItem(JSONObject json_data)
	{
		JSONObject jSONObject = null;
		JSONObject jSONObject2 = null;
		jSONObject = json_data.GetField("header");
		jSONObject2 = json_data.GetField("list");
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)jSONObject2.list);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object object2 = current;
			if (!(current is JSONObject))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(JSONObject));
			}
			JSONObject json = (JSONObject)object2;
			PurchasedItem purchasedItem = new PurchasedItem();
			if (purchasedItem.Parse(jSONObject, json))
			{
				purchased_items.Add((object)purchasedItem);
				EquipCostumeItem(purchasedItem.name, false);
				BackupEquipedData();
				EtcModule.LogAnalyticsEvent("EquipCostumeItem", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("{\"item\":\"", purchasedItem.name), "\"}"));
			}
		}
	}

	/// <summary>
	/// For skin material items only true does anything: it swaps the target materials. Hiding such
	/// an item leaves the current materials in place, so it is undone by showing another item over
	/// it.
	/// </summary>
	public static void ShowCostumeItem(CostumeItem item, bool @bool)
	{
		if (item.skin_material)
		{
			if (!@bool)
			{
				return;
			}
			int i = 0;
			MaterialTargets[] array = item.skin_targets;
			for (int length = ((System.Array)array).Length; i < length; i++)
			{
				array[i].target.renderer.sharedMaterial = array[i].material;
			}
		}
		else
		{
			((UnityEngine.Component)item).gameObject.active = @bool;
			eltator_control.AllRendererEnable(((UnityEngine.Component)item).gameObject, @bool);
		}
	}

	/// <summary>
	/// Non-base skin items are keyed by costume_name and other items by their GameObject name.
	/// Equipped names must match these keys. A duplicate key keeps the last item found.
	/// </summary>
	public static void PrepareCostumeItems()
	{
		UnityEngine.Component[] array = null;
		array = ((UnityEngine.Component)eltator_control).gameObject.GetComponentsInChildren(typeof(CostumeItem));
		int num = 0;
		UnityEngine.Component[] array2 = array;
		for (int length = ((System.Array)array2).Length; num < length; num++)
		{
			if (!((CostumeItem)(object)array2[num]).base_item)
			{
				if (((CostumeItem)(object)array2[num]).skin_material)
				{
					costume_items[(object)((CostumeItem)(object)array2[num]).costume_name] = (CostumeItem)(object)array2[num];
				}
				else
				{
					costume_items[(object)((UnityEngine.Object)((UnityEngine.Component)(CostumeItem)(object)array2[num]).gameObject).name] = (CostumeItem)(object)array2[num];
				}
				ShowCostumeItem((CostumeItem)(object)array2[num], false);
			}
			else
			{
				if (((CostumeItem)(object)array2[num]).skin_material)
				{
					base_costume_items[(object)((UnityEngine.Object)(CostumeItem)(object)array2[num]).name] = (CostumeItem)(object)array2[num];
				}
				else
				{
					base_costume_items[(object)((UnityEngine.Object)((UnityEngine.Component)(CostumeItem)(object)array2[num]).gameObject).name] = (CostumeItem)(object)array2[num];
				}
				ShowCostumeItem((CostumeItem)(object)array2[num], true);
			}
		}
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(costume_items.Count.ToString(), " costume items"));
	}

	/// <summary>
	/// Hides every costume item, then shows those equipped. Names with no matching item are
	/// skipped.
	/// </summary>
	public static void ApplyEquipedData()
	{
		System.Collections.DictionaryEntry dictionaryEntry = default(System.Collections.DictionaryEntry);
		CostumeItem costumeItem = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)costume_items);
		while (enumerator.MoveNext())
		{
			dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
			object value = dictionaryEntry.Value;
			object object2 = value;
			if (!(value is CostumeItem))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(CostumeItem));
			}
			costumeItem = (CostumeItem)object2;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)dictionaryEntry);
			ShowCostumeItem(costumeItem, false);
		}
		object obj = (object)null;
		System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator2.MoveNext())
		{
			obj = enumerator2.Current;
			object obj2 = ((System.Collections.Hashtable)costume_items)[obj];
			object object2 = obj2;
			if (!(obj2 is CostumeItem))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(CostumeItem));
			}
			CostumeItem costumeItem2 = (CostumeItem)object2;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, obj);
			if ((UnityEngine.Object)costumeItem2)
			{
				ShowCostumeItem(costumeItem2, true);
			}
		}
		ReadjustBaseCostumeItems();
	}

	/// <summary>
	/// A base item is hidden while any equipped item overlaps it and shown otherwise. Equipped
	/// names with no matching item are skipped.
	/// </summary>
	public static void ReadjustBaseCostumeItems()
	{
		System.Collections.DictionaryEntry dictionaryEntry = default(System.Collections.DictionaryEntry);
		CostumeItem costumeItem = null;
		bool flag = false;
		object obj = (object)null;
		CostumeItem costumeItem2 = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)base_costume_items);
		while (enumerator.MoveNext())
		{
			dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
			object value = dictionaryEntry.Value;
			object object2 = value;
			if (!(value is CostumeItem))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(CostumeItem));
			}
			costumeItem = (CostumeItem)object2;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)dictionaryEntry);
			flag = false;
			System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
			while (enumerator2.MoveNext())
			{
				obj = enumerator2.Current;
				object obj2 = ((System.Collections.Hashtable)costume_items)[obj];
				object object3 = obj2;
				if (!(obj2 is CostumeItem))
				{
					object3 = Boo.Lang.Runtime.RuntimeServices.Coerce(object3, typeof(CostumeItem));
				}
				costumeItem2 = (CostumeItem)object3;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, obj);
				if ((UnityEngine.Object)costumeItem2 && costumeItem2.IsOverlapped(costumeItem))
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				ShowCostumeItem(costumeItem, false);
			}
			else
			{
				ShowCostumeItem(costumeItem, true);
			}
		}
	}

	/// <summary>
	/// Equipping removes and hides every equipped item that overlaps the new one, then adds the new
	/// item at the end. Re-equipping an item moves it to the end instead of adding it twice.
	/// item_name must exist in costume_items.
	/// </summary>
	public static void EquipCostumeItem(string item_name, bool preview_mode)
	{
		object obj = ((System.Collections.Hashtable)costume_items)[(object)item_name];
		object obj2 = obj;
		if (!(obj is CostumeItem))
		{
			obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(CostumeItem));
		}
		CostumeItem costumeItem = (CostumeItem)obj2;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		object obj3 = (object)null;
		CostumeItem costumeItem2 = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator.MoveNext())
		{
			obj3 = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj3, (object)item_name))
			{
				continue;
			}
			object obj4 = ((System.Collections.Hashtable)costume_items)[obj3];
			object obj5 = obj4;
			if (!(obj4 is CostumeItem))
			{
				obj5 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj5, typeof(CostumeItem));
			}
			costumeItem2 = (CostumeItem)obj5;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, obj3);
			if (!(UnityEngine.Object)costumeItem2 || !costumeItem2.IsOverlapped(costumeItem))
			{
				array.Add(obj3);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, obj3);
			}
			else
			{
				ShowCostumeItem(costumeItem2, false);
			}
		}
		ShowCostumeItem(costumeItem, true);
		array.Add((object)item_name);
		equiped_items = array;
		ReadjustBaseCostumeItems();
	}

	/// <summary>
	/// Removes every matching entry. An unknown name just leaves the list unchanged before base
	/// items are readjusted.
	/// </summary>
	public static void UnequipCostumeItem(string item_name, bool preview_mode)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		object obj = (object)null;
		CostumeItem costumeItem = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator.MoveNext())
		{
			obj = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj, (object)item_name))
			{
				object obj2 = ((System.Collections.Hashtable)costume_items)[(object)item_name];
				object object2 = obj2;
				if (!(obj2 is CostumeItem))
				{
					object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(CostumeItem));
				}
				costumeItem = (CostumeItem)object2;
				if ((UnityEngine.Object)costumeItem)
				{
					ShowCostumeItem(costumeItem, false);
				}
				continue;
			}
			array.Add(obj);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, obj);
		}
		equiped_items = array;
		ReadjustBaseCostumeItems();
	}

	public static bool IsEquipedCostumeItem(string item_name)
	{
		object obj = (object)null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator.MoveNext())
		{
			obj = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj, (object)item_name))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsEquipedCostumeItemOnBackup(string item_name)
	{
		object obj = (object)null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items_backup);
		while (enumerator.MoveNext())
		{
			obj = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(obj, (object)item_name))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsPurchasedItem(string item_name)
	{
		object @object = (object)null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)purchased_items);
		PurchasedItem purchasedItem = null;
		while (enumerator.MoveNext())
		{
			@object = enumerator.Current;
			object object2 = @object;
			if (!(@object is PurchasedItem))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(PurchasedItem));
			}
			purchasedItem = (PurchasedItem)object2;
			if (purchasedItem.name == item_name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Copies the names so that later previews can change equipped_items without touching the
	/// backup.
	/// </summary>
	public static void BackupEquipedData()
	{
		((System.Collections.CollectionBase)equiped_items_backup).Clear();
		string text = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object object2 = current;
			if (!(current is string))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(string));
			}
			text = (string)object2;
			equiped_items_backup.Add((object)text);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)text);
		}
	}

	/// <summary>
	/// Rebuilds the equipped list from the backup and redraws all costume items.
	/// </summary>
	public static void RestoreBackupedEquipedData()
	{
		((System.Collections.CollectionBase)equiped_items).Clear();
		string text = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)equiped_items_backup);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object object2 = current;
			if (!(current is string))
			{
				object2 = Boo.Lang.Runtime.RuntimeServices.Coerce(object2, typeof(string));
			}
			text = (string)object2;
			equiped_items.Add((object)text);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)text);
		}
		ApplyEquipedData();
	}

	public static void AdsPermanentlyHided()
	{
		ads_permanently_hided = true;
	}
}
