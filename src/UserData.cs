/*
 * Holds the player's state in static fields: device id, platform, carrot count, revision,
 * purchased items and the names of equipped costume items. Create collects the CostumeItem
 * components under EltatorControl, loads the JSON files, then starts web calls whose replies
 * arrive later through WebCallResult. Equipped names are turned into visible objects through the
 * costume_items map. Equip and unequip rebuild the name list and then readjust the base items that
 * overlapping costumes cover. A backup copy of the list lets an earlier set be restored and
 * reapplied.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;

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

	/// <summary>
	/// Starts at 0 until user data is parsed; GetUserData sends it so the server can answer
	/// "latest" instead of a full reply.
	/// </summary>
	[System.NonSerialized]
	public static int revision_id;

	[System.NonSerialized]
	public static string user_id;

	[System.NonSerialized]
	public static string platform;

	/// <summary>
	/// Holds PurchasedItem objects, rebuilt whole by ParseUserData and appended to by
	/// AddPurchasedItem.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array purchased_items = new UnityScript.Lang.Array();

	/// <summary>
	/// Non-base costume items, keyed by costume_name for skin items and by game object name
	/// otherwise; a duplicate key keeps the last item found.
	/// </summary>
	[System.NonSerialized]
	public static Boo.Lang.Hash costume_items = new Boo.Lang.Hash();

	[System.NonSerialized]
	public static Boo.Lang.Hash base_costume_items = new Boo.Lang.Hash();

	/// <summary>
	/// Holds item names as strings, not CostumeItem objects; names are resolved through
	/// costume_items whenever visibility is changed.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array equiped_items = new UnityScript.Lang.Array();

	/// <summary>
	/// A separate list of names, filled by BackupEquipedData and copied back by
	/// RestoreBackupedEquipedData.
	/// </summary>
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
		// iOS takes its id from EtcModule.GetUDID; every other platform uses Unity's
		// deviceUniqueIdentifier.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			user_id = EtcModule.GetUDID();
		}
		else
		{
			user_id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		}
		// The platform string goes into every web call's query string; anything not iOS or Android
		// reports "sandbox".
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
		PrepareCostumeItems();
		ReadUserDataFromFile();
		ReadEquipedDataFromFile();
		// Reachability is checked before each call. Replies arrive asynchronously, so the
		// ApplyEquipedData call below always works from the file data.
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			TryReadUserDataFromWeb();
		}
		ApplyEquipedData();
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			TryGetGameVersionFromWeb();
		}
		if (UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable)
		{
			// Requests free cash at every start, with the same URL that APNS_Callback sends.
			TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/RequestFreeCash?protocol_version=1&id=", user_id), "&platform="), platform), WebCallType.RequestFreeCash);
		}
	}

	public static bool ReadUserDataFromFile()
	{
		bool result;
		// Returns false and leaves the fields at their defaults when the file is missing or empty.
		string text = FileUtils.ReadAllText("/user_data.txt");
		if (string.IsNullOrEmpty(text))
		{
			UnityEngine.Debug.Log("ReadUserDataFromFile fail");
			result = false;
		}
		else
		{
			UnityEngine.Debug.Log("ReadShopDataFromFile success");
			JSONObject json_data = new JSONObject(text);
			ParseUserData(json_data);
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Stores the raw server reply as it was received, so the next start parses it through the same
	/// ParseUserData path.
	/// </summary>
	public static void WriteUserDataToFile(string text)
	{
		FileUtils.WriteAllText("/user_data.txt", text);
		UnityEngine.Debug.Log("WriteUserDataFile");
	}

	public static void TryReadUserDataFromWeb()
	{
		// Example: user "abc" at revision 3 on Android gives
		// "/ipet_eltator/GetUserData?protocol_version=1&id=abc&revision_id=3&platform=android".
		TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/GetUserData?protocol_version=1&id=", user_id), "&revision_id="), revision_id.ToString()), "&platform="), platform), WebCallType.GetUserData);
	}

	public static void TryGetGameVersionFromWeb()
	{
		TryWebCall(Boo.Lang.Runtime.RuntimeServices.op_Addition("/ipet_eltator/GetGameVersion?platform=", platform), WebCallType.GetGameVersion);
	}

	/// <summary>
	/// The param is ignored; a push callback only triggers another free cash request.
	/// </summary>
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
		// Callers build the URL with RuntimeServices.op_Addition, which returns object, so the
		// value is coerced to string here.
		if (!(local_url is string))
		{
			local_url = Boo.Lang.Runtime.RuntimeServices.Coerce(local_url, typeof(string));
		}
		// eltator_control must already be set by Create, or this dereference fails before any
		// request starts.
		WebCallDelegate @delegate = new WebCallDelegate((string)local_url, eltator_control.gameObject, "WebCall_For_UserData");
		@delegate.user_data = call_type;
		WWWUtil.GetInstance().StartCoroutine_Auto(WWWUtil.GetInstance().WebCall(@delegate));
	}

	public static bool ReadEquipedDataFromFile()
	{
		// The file holds a JSON array of names, for example ["hat","glasses"], as written by
		// WriteEquipedDataToFile.
		string text = FileUtils.ReadAllText("/equiped_data.txt");
		bool result;
		if (string.IsNullOrEmpty(text))
		{
			UnityEngine.Debug.Log("ReadEquipedDataFromFile fail");
			result = false;
		}
		else
		{
			// The list is cleared only after the file is known to have content, so a failed read
			// keeps what was there.
			equiped_items.Clear();
			JSONObject json_data = new JSONObject(text);
			System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(json_data.list);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is JSONObject))
				{
					current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(JSONObject));
				}
				JSONObject name = (JSONObject)current;
				equiped_items.Add(name.str);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
			}
			UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ReadEquipedDataFromFile success : ", equiped_items.Count.ToString()));
			result = true;
		}
		return result;
	}

	public static void WriteEquipedDataToFile()
	{
		// Each equipped name becomes a JSON string element, so ReadEquipedDataFromFile can read
		// back the str of each entry.
		JSONObject json_data = new JSONObject(JSONObject.Type.ARRAY);
		string name = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is string))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(string));
			}
			name = (string)current;
			JSONObject name_json = new JSONObject(JSONObject.Type.STRING);
			name_json.str = name;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
			json_data.list.Add(name_json);
		}
		FileUtils.WriteAllText("/equiped_data.txt", json_data.print());
		UnityEngine.Debug.Log("WriteEquipedDataToFile success");
	}

	public static void WebCallResult(WebCallDelegate @delegate)
	{
		// A failed request is dropped silently, with no retry and no log.
		if (!@delegate.result)
		{
			return;
		}
		// The boxed WebCallType put there by TryWebCall selects the branch below.
		WebCallType call_type = (WebCallType)@delegate.user_data;
		JSONObject json_data = null;
		JSONObject json_data_result = null;
		JSONObject json_data_carrot = null;
		JSONObject json_data_revision_id = null;
		JSONObject json_data_freecash = null;
		if (call_type == WebCallType.GetUserData)
		{
			json_data = new JSONObject(@delegate.www.text);
			json_data_result = json_data.GetField("result");
			// "update" means the server sent newer data; "latest" means the local revision is
			// current; any other value is logged as a failure.
			if (json_data_result.str != "update" && json_data_result.str != "latest")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetUserData fail : ", json_data_result.str));
			}
			else if (json_data_result.str == "latest")
			{
				UnityEngine.Debug.Log("user shop data is latest");
			}
			else
			{
				UnityEngine.Debug.Log("ReadUserDataFromWeb success");
				if (ParseUserData(json_data))
				{
					// The reply is saved only when it parsed, so a reply missing a field never
					// overwrites a good file.
					WriteUserDataToFile(@delegate.www.text);
				}
			}
		}
		else if (call_type == WebCallType.RequestFreeCash)
		{
			json_data = new JSONObject(@delegate.www.text);
			json_data_result = json_data.GetField("result");
			if (json_data_result.str != "success")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("RequestFreeCash fail:", json_data_result.str));
			}
			else
			{
				json_data_carrot = json_data.GetField("carrot");
				json_data_revision_id = json_data.GetField("revision_id");
				json_data_freecash = json_data.GetField("freecash");
				// JSON numbers are floats and the casts truncate them, so 12.0 becomes 12. Carrot
				// and revision come from the server, but nothing here writes them to the user data
				// file.
				carrot = (int)json_data_carrot.n;
				revision_id = (int)json_data_revision_id.n;
				eltator_control.ShowFreecashNotif((int)json_data_freecash.n);
				UnityEngine.Debug.Log("RequestFreeCash success");
			}
		}
		else if (call_type == WebCallType.GetGameVersion)
		{
			UnityEngine.Debug.Log(@delegate.www.text);
			json_data = new JSONObject(@delegate.www.text);
			json_data_result = json_data.GetField("result");
			if (json_data_result.str != "success")
			{
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetGameVersion fail:", json_data_result.str));
			}
			else
			{
				JSONObject json_data_version = json_data.GetField("version");
				UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("GetGameVersion : ", json_data_version.n.ToString()));
				// The prompt appears only when the version is above 2: 2 gives no alert, 2.1 does.
				// The answer comes back through AlertView_GameVersion on the "eltator" object.
				if (!(json_data_version.n <= 2f))
				{
					EtcModule.AlertView(string.Empty, "The new version is released. Would you like to update?", "cancel", "update", "eltator", "AlertView_GameVersion", string.Empty);
				}
			}
		}
	}

	public static void AlertView_GameVersion(string param)
	{
		// param is JSON with a "result" field; only "other" opens the store link, and any other
		// value does nothing.
		JSONObject json_data = new JSONObject(param);
		JSONObject json_data_result = json_data.GetField("result");
		if (!(json_data_result.str != "other"))
		{
			EtcModule.OpenStoreLink();
		}
	}

	public static bool ParseUserData(JSONObject json_data)
	{
		JSONObject json_data_revision_id = json_data.GetField("revision_id");
		JSONObject json_data_purchased_items = json_data.GetField("purchased_items");
		JSONObject json_data_carrot = json_data.GetField("carrot");
		bool result;
		// All three fields must be present; if any is missing the method returns false before any
		// field changes.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(json_data_revision_id, null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(json_data_purchased_items, null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(json_data_carrot, null))
		{
			UnityEngine.Debug.LogError("parse user data error");
			result = false;
		}
		else
		{
			// Carrot and revision are set before the list is rebuilt, and purchased_items is
			// cleared even if every row later fails to parse.
			revision_id = (int)json_data_revision_id.n;
			carrot = (int)json_data_carrot.n;
			purchased_items.Clear();
			JSONObject json_data_header = json_data_purchased_items.GetField("header");
			JSONObject json_data_list = json_data_purchased_items.GetField("list");
			int i = 0;
			while (i < json_data_list.list.Count)
			{
				PurchasedItem purchased_item = new PurchasedItem();
				object row = json_data_list.list[i];
				if (!(row is JSONObject))
				{
					row = Boo.Lang.Runtime.RuntimeServices.Coerce(row, typeof(JSONObject));
				}
				// Each row is parsed against the shared header; rows that fail Parse are dropped
				// with no error.
				if (purchased_item.Parse(json_data_header, (JSONObject)row))
				{
					purchased_items.Add(purchased_item);
				}
				i++;
			}
			result = true;
		}
		return result;
	}

	public static void AddPurchasedItem(JSONObject json_data)
	{
		// Appends to purchased_items without clearing it, unlike ParseUserData, and writes nothing
		// to file.
		JSONObject json_data_header = json_data.GetField("header");
		JSONObject json_data_list = json_data.GetField("list");
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(json_data_list.list);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is JSONObject))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(JSONObject));
			}
			JSONObject row = (JSONObject)current;
			PurchasedItem purchased_item = new PurchasedItem();
			if (purchased_item.Parse(json_data_header, row))
			{
				purchased_items.Add(purchased_item);
				// A new purchase is equipped at once, and the backup is taken right after, so a
				// later restore keeps it equipped.
				EquipCostumeItem(purchased_item.name, false);
				BackupEquipedData();
				EtcModule.LogAnalyticsEvent("EquipCostumeItem", Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("{\"item\":\"", purchased_item.name), "\"}"));
			}
		}
	}

	public static void ShowCostumeItem(CostumeItem item, bool show)
	{
		// Skin items show by copying each target's material onto its renderer; hiding them returns
		// early and changes nothing.
		if (item.skin_material)
		{
			if (!show)
			{
				return;
			}
			for (int i = 0; i < item.skin_targets.Length; i++)
			{
				item.skin_targets[i].target.renderer.sharedMaterial = item.skin_targets[i].material;
			}
		}
		else
		{
			// Other items toggle both the object's active flag and all of its renderers through
			// EltatorControl.
			item.gameObject.active = show;
			eltator_control.AllRendererEnable(item.gameObject, show);
		}
	}

	public static void PrepareCostumeItems()
	{
		// Collects every CostumeItem below the EltatorControl object, so Create must call this
		// before names can be resolved.
		UnityEngine.Component[] items = eltator_control.gameObject.GetComponentsInChildren(typeof(CostumeItem));
		for (int i = 0; i < items.Length; i++)
		{
			CostumeItem item = (CostumeItem)items[i];
			if (!item.base_item)
			{
				if (item.skin_material)
				{
					costume_items[item.costume_name] = item;
				}
				else
				{
					costume_items[item.gameObject.name] = item;
				}
				// Costumes start hidden and base items start shown, so a player with nothing
				// equipped sees only the base look.
				ShowCostumeItem(item, false);
			}
			else
			{
				if (item.skin_material)
				{
					base_costume_items[item.name] = item;
				}
				else
				{
					base_costume_items[item.gameObject.name] = item;
				}
				ShowCostumeItem(item, true);
			}
		}
		UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(costume_items.Count.ToString(), " costume items"));
	}

	public static void ApplyEquipedData()
	{
		System.Collections.DictionaryEntry entry = default(System.Collections.DictionaryEntry);
		CostumeItem costume_item = null;
		// Hides every costume item first, so items dropped from the list do not stay visible. For
		// skin items this pass has no effect, since hiding them does nothing.
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(costume_items);
		while (enumerator.MoveNext())
		{
			entry = (System.Collections.DictionaryEntry)enumerator.Current;
			object value = entry.Value;
			if (!(value is CostumeItem))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(CostumeItem));
			}
			costume_item = (CostumeItem)value;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, entry);
			ShowCostumeItem(costume_item, false);
		}
		object name = null;
		System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator2.MoveNext())
		{
			name = enumerator2.Current;
			// A name with no matching item is skipped by the truthiness check below rather than
			// failing the loop.
			object found = costume_items[name];
			if (!(found is CostumeItem))
			{
				found = Boo.Lang.Runtime.RuntimeServices.Coerce(found, typeof(CostumeItem));
			}
			CostumeItem equiped_item = (CostumeItem)found;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, name);
			if (equiped_item)
			{
				ShowCostumeItem(equiped_item, true);
			}
		}
		// Base items are recomputed last, once the final equipped set is known.
		ReadjustBaseCostumeItems();
	}

	/// <summary>
	/// A base item is hidden while any equipped item overlaps it and shown otherwise. Equipped
	/// names with no matching item are skipped.
	/// </summary>
	public static void ReadjustBaseCostumeItems()
	{
		System.Collections.DictionaryEntry entry = default(System.Collections.DictionaryEntry);
		CostumeItem base_item = null;
		bool overlapped = false;
		object name = null;
		CostumeItem equiped_item = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(base_costume_items);
		while (enumerator.MoveNext())
		{
			entry = (System.Collections.DictionaryEntry)enumerator.Current;
			object value = entry.Value;
			if (!(value is CostumeItem))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(CostumeItem));
			}
			base_item = (CostumeItem)value;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, entry);
			overlapped = false;
			System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
			while (enumerator2.MoveNext())
			{
				name = enumerator2.Current;
				object found = costume_items[name];
				if (!(found is CostumeItem))
				{
					found = Boo.Lang.Runtime.RuntimeServices.Coerce(found, typeof(CostumeItem));
				}
				equiped_item = (CostumeItem)found;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, name);
				if (equiped_item && equiped_item.IsOverlapped(base_item))
				{
					overlapped = true;
					break;
				}
			}
			if (overlapped)
			{
				ShowCostumeItem(base_item, false);
			}
			else
			{
				ShowCostumeItem(base_item, true);
			}
		}
	}

	public static void EquipCostumeItem(string item_name, bool preview_mode)
	{
		// The item is looked up first because each equipped item is tested for overlap against it.
		object value = costume_items[item_name];
		if (!(value is CostumeItem))
		{
			value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(CostumeItem));
		}
		CostumeItem costume_item = (CostumeItem)value;
		// A new list is built and then swapped in, rather than editing equiped_items while it is
		// being enumerated.
		UnityScript.Lang.Array items = new UnityScript.Lang.Array();
		object name = null;
		CostumeItem equiped_item = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator.MoveNext())
		{
			name = enumerator.Current;
			// Skipping the same name means a re-equip moves the item to the end instead of
			// duplicating it.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(name, item_name))
			{
				continue;
			}
			object found = costume_items[name];
			if (!(found is CostumeItem))
			{
				found = Boo.Lang.Runtime.RuntimeServices.Coerce(found, typeof(CostumeItem));
			}
			equiped_item = (CostumeItem)found;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
			// Example: with [hatA, glasses] equipped, equipping hatB where hatB overlaps hatA
			// gives [glasses, hatB] and hides hatA. Unresolved names are kept.
			if (!equiped_item || !equiped_item.IsOverlapped(costume_item))
			{
				items.Add(name);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
			}
			else
			{
				ShowCostumeItem(equiped_item, false);
			}
		}
		ShowCostumeItem(costume_item, true);
		items.Add(item_name);
		equiped_items = items;
		ReadjustBaseCostumeItems();
	}

	/// <summary>
	/// Every entry equal to item_name is removed and the item is hidden; the base items it covered
	/// can reappear in ReadjustBaseCostumeItems.
	/// </summary>
	public static void UnequipCostumeItem(string item_name, bool preview_mode)
	{
		UnityScript.Lang.Array items = new UnityScript.Lang.Array();
		object name = null;
		CostumeItem costume_item = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator.MoveNext())
		{
			name = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(name, item_name))
			{
				object found = costume_items[item_name];
				if (!(found is CostumeItem))
				{
					found = Boo.Lang.Runtime.RuntimeServices.Coerce(found, typeof(CostumeItem));
				}
				costume_item = (CostumeItem)found;
				if (costume_item)
				{
					ShowCostumeItem(costume_item, false);
				}
				continue;
			}
			items.Add(name);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
		}
		equiped_items = items;
		ReadjustBaseCostumeItems();
	}

	public static bool IsEquipedCostumeItem(string item_name)
	{
		object name = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator.MoveNext())
		{
			name = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(name, item_name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the backup list rather than the live list, so callers can ask what was equipped when
	/// the backup was taken.
	/// </summary>
	public static bool IsEquipedCostumeItemOnBackup(string item_name)
	{
		object name = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items_backup);
		while (enumerator.MoveNext())
		{
			name = enumerator.Current;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(name, item_name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares by name only; it returns true on the first match and false for an empty list.
	/// </summary>
	public static bool IsPurchasedItem(string item_name)
	{
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(purchased_items);
		PurchasedItem purchased_item = null;
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is PurchasedItem))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(PurchasedItem));
			}
			purchased_item = (PurchasedItem)current;
			if (purchased_item.name == item_name)
			{
				return true;
			}
		}
		return false;
	}

	public static void BackupEquipedData()
	{
		// Replaces the backup with a copy of the current names; later equips do not change it.
		equiped_items_backup.Clear();
		string name = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is string))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(string));
			}
			name = (string)current;
			equiped_items_backup.Add(name);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
		}
	}

	public static void RestoreBackupedEquipedData()
	{
		equiped_items.Clear();
		string name = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(equiped_items_backup);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is string))
			{
				current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(string));
			}
			name = (string)current;
			equiped_items.Add(name);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, name);
		}
		// Only the name list is copied back, so visibility is rebuilt by ApplyEquipedData.
		ApplyEquipedData();
	}

	public static void AdsPermanentlyHided()
	{
		ads_permanently_hided = true;
	}
}
