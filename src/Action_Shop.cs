/*
 * Runs the coin shop screen. TryAction enters it from Normal, switches to the shop music except on
 * iPhone, and hides the ad and the planted carrot. Start backs up the equipped items, swaps the
 * background for the shop scenery and lays out five paid-shop buttons. Update turns horizontal
 * drags and flings into a clamped scroll offset that DrawShopItems applies to the strip built by
 * MakeShopItems. A purchase goes through a confirmation alert whose JSON comes back through
 * AlertView_Callback, and Stop restores the backed-up equipment before writing it to file.
 */
using UnityEngine;

[System.Serializable]
public class Action_Shop : Action_Base {
	
	public Vector2 shop_item_scroll_pos;
	public TouchData touch_last;
	public UnityScript.Lang.Array shop_items;
	public UnityScript.Lang.Array paid_shop_items;
	public float scroll_max;
	public GUIStyle label_style = new GUIStyle();
	public GUIStyle buy_coin_style = new GUIStyle();
	public float scroll_speed;
	public Eltator_ShopItemUI select_item;
	
	public Action_Shop(){
		shop_item_scroll_pos = new Vector2(0,0);
		shop_items = new UnityScript.Lang.Array();
		paid_shop_items = new UnityScript.Lang.Array();
		label_style = new GUIStyle();
		buy_coin_style = new GUIStyle();
		
		eltator_control.AllRendererEnable(eltator_control.object_shop, false);
	}
	
	public override void TryAction(){
		if(eltator_control.GetCurAction() != (int)ActionType.Normal)
			return;
		
		eltator_control.SetCurAction (ActionType.Shop);
		if(Application.platform != RuntimePlatform.IPhonePlayer){
			eltator_control.audio.clip = Action_Shop.eltator_sound.shop_bgm.clip;
			eltator_control.audio.Play();
		}
		adModule.HideAd();
		
		eltator_control.planted_carrot_root.SetActiveRecursively(false);
	}
	
	public override void Start(){
		shop_item_scroll_pos.x = 0;
		shop_item_scroll_pos.y = 0;
		label_style.normal.textColor = Color.white;
		label_style.font = EltatorUI.GetInstance().real_font;
		buy_coin_style.normal.textColor = Color.white;
		buy_coin_style.font = EltatorUI.GetInstance().real_font;
		
		select_item = null;
		
		VoiceMan.LockRecord(0.0f);
		
		UserData.BackupEquipedData();
		
		eltator_control.AllRendererEnable(eltator_control.object_shop, true);
		eltator_control.AllRendererEnable(eltator_control.object_background, false);
		
		Eltator_PaidShopItemUI paid_shop_item_ui = null;
		paid_shop_item_ui = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
		paid_shop_items.Add(paid_shop_item_ui);
		paid_shop_item_ui = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
		paid_shop_items.Add(paid_shop_item_ui);
		paid_shop_item_ui = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
		paid_shop_items.Add(paid_shop_item_ui);
		paid_shop_item_ui = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
		paid_shop_items.Add(paid_shop_item_ui);
		paid_shop_item_ui = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
		paid_shop_items.Add(paid_shop_item_ui);
		
		// Row pitch is the button height plus a 4 px gap, or 8 px in HD mode. All five clones come
		// from one template, so the last clone's size stands for all of them.
		int height = paid_shop_item_ui.real_base.height;
		if(EltatorUI.GetInstance().hd_mode)
			height += 8;
		else
			height += 4;
			
		float item_x = 0;
		float item_y = 0;
		int money_index = 0;
		// Screens taller than 1024 px double the button size and pitch. The stack is centered
		// vertically either way: at height 768 with base height 100, not HD, the pitch is 104,
		// five rows take 520, and the first row starts at (768-520)/2 = 124.
		if(Screen.height > 1024){
			item_x = (Screen.width - paid_shop_item_ui.real_base.width * 2f)/2;
			item_y = (Screen.height - (height * 2f) * paid_shop_items.Count)/2;
			money_index = 0;
			foreach(Eltator_PaidShopItemUI item in paid_shop_items){
				item.money_icon_index = money_index;
				item.rect = new Rect(item_x, item_y, paid_shop_item_ui.real_base.width * 2, paid_shop_item_ui.real_base.height * 2);
				item_y += height * 2;
				money_index++;
			}
		}else{
			item_x = (Screen.width - paid_shop_item_ui.real_base.width)/2;
			item_y = (Screen.height - (height) * paid_shop_items.Count)/2;
			money_index = 0;
			foreach(Eltator_PaidShopItemUI item in paid_shop_items){
				item.money_icon_index = money_index;
				item.rect = new Rect(item_x, item_y, paid_shop_item_ui.real_base.width, paid_shop_item_ui.real_base.height);
				item_y += height;
				money_index++;
			}
		}
	}
	
	/// <summary>
	/// Restoring the backup drops any costume that was previewed but not bought before the equipped
	/// set is written to file.
	/// </summary>
	public override void Stop(){
		VoiceMan.UnlockRecord();
		
		UserData.RestoreBackupedEquipedData();
		UserData.WriteEquipedDataToFile();
		
		eltator_control.AllRendererEnable(eltator_control.object_shop, false);
		eltator_control.AllRendererEnable(eltator_control.object_background, true);
	}
	
	public override void Update()
	{
		Vector3 scroll_pos;
		
		// A new touch cancels any fling. A drag moves the strip by the x distance since the last
		// touch sample, clamped between -scroll_max and 0, so 0 shows the first item.
		if(InputModule.TouchDown())
		{
			touch_last = InputModule.touch_start;
			scroll_speed = 0;
		}
		else if(InputModule.TouchMove())
		{
			TouchData touch_move  = InputModule.touch_move;
			scroll_pos = touch_move.pos - touch_last.pos;
			shop_item_scroll_pos.x += scroll_pos.x;
			if(shop_item_scroll_pos.x > 0)
				shop_item_scroll_pos.x = 0;
			if(shop_item_scroll_pos.x < -scroll_max)
				shop_item_scroll_pos.x = -scroll_max;
			touch_last = touch_move;
			
		}
		else if(InputModule.TouchUp())
		{
			// On release, a swipe longer than 10 px sets a fling speed of distance over the
			// touch's duration, e.g. 300 over 0.5 s gives 600. Shorter taps leave the speed at 0.
			scroll_pos = InputModule.touch_end.pos - InputModule.touch_start.pos;
			float time_delta = InputModule.touch_end.time - InputModule.touch_start.time;
			if(Mathf.Abs(scroll_pos.x) > 10.0f)
				scroll_speed = scroll_pos.x/time_delta;
		}
		
		if(scroll_speed != 0){
			// The fling decays by a factor of 1 - 3.96*dt each frame, about 0.934 at 60 fps. It
			// stops once below 5 and stops at either scroll limit.
			scroll_speed *= 1 - 0.99f * Time.deltaTime * 4;
			if(Mathf.Abs(scroll_speed) < 5.0f)
				scroll_speed = 0;
				
			shop_item_scroll_pos.x += scroll_speed * Time.deltaTime;
			if(shop_item_scroll_pos.x > 0){
				shop_item_scroll_pos.x = 0;
				scroll_speed = 0;
			}
			if(shop_item_scroll_pos.x < -scroll_max){
				shop_item_scroll_pos.x = -scroll_max;
				scroll_speed = 0;
			}
		}
	}
	
	/// <summary>
	/// Ball and carrot hits are ignored while the shop is open.
	/// </summary>
	public override void OnHitBall(){
	}
	
	public override void OnHitCarrot(){
	}
	
	public override void OnGUI(){
		
		GUI.DrawTexture(EltatorUI.GetInstance().shop_coinbar_rect, EltatorUI.GetInstance().real_shop_coinbar, ScaleMode.StretchToFill, true, 10.0f);
		
		GUI.DrawTexture(EltatorUI.GetInstance().coin_rect, EltatorUI.GetInstance().real_coin, ScaleMode.StretchToFill, true, 10.0f);
		UIExtension.DrawShadowLabel(EltatorUI.GetInstance().coin_label_rect, UserData.carrot.ToString(), label_style, EltatorUI.GetInstance().shadow_offset);
		// An invisible button laid over the coin count opens the paid shop.
		if(GUI.Button(EltatorUI.GetInstance().coin_label_rect, string.Empty, label_style)){
			eltator_control.TryAction(ActionType.PaidShop);
		}
		
		if(EltatorUI.GetInstance().btnShop_Back.OnGUI()){
			eltator_control.SetCurAction(ActionType.Normal);
		}
		// The buy button and price appear only for a selected item that is not yet purchased.
		// Without network, an alert is shown; with too few coins, the paid shop opens instead.
		// Otherwise a confirmation alert carries JSON with method and item_name, which
		// AlertView_Callback reads back from user_data.
		if(select_item != null && !UserData.IsPurchasedItem(select_item.item.name)){
			if(EltatorUI.GetInstance().btnShop_Buy.OnGUI()){
				if(Application.internetReachability != NetworkReachability.NotReachable){
					if(select_item.item.carrot_price > UserData.carrot){
						eltator_control.TryAction(ActionType.PaidShop);
					}else{
						EtcModule.AlertView(string.Empty
							, "Do you really want to buy the item for " + select_item.item.carrot_price + " coins ?"
							, "cancel"
							, "buy"
							, "eltator"
							, "Shop_AlertView_Callback"
							, "{\"method\":\"buy_shop_item\",\"item_name\":\"" + select_item.item.name + "\"}"
						);
					}
				}else{
					EtcModule.AlertView(string.Empty
						, "You are not connected to Internet. Make sure you are connected to the Internet and try again, please"
						, "ok"
						, string.Empty
						, string.Empty
						, string.Empty
						, string.Empty
					);
				}
			}
			
			if(UserData.carrot < select_item.item.carrot_price)
				buy_coin_style.normal.textColor = Color.red;
			else
				buy_coin_style.normal.textColor = Color.white;
			
			Rect coin_label_rect = EltatorUI.GetInstance().buy_coin_rect;
			// The price label sits 2 px below buy_coin_rect, or 32 px below on HD screens taller
			// than 1024 px.
			if(EltatorUI.GetInstance().hd_mode){
				coin_label_rect.y += 2;
				if(Screen.height > 1024)
					coin_label_rect.y += 30;
			}else{
				coin_label_rect.y += 2;
			}
			
			UIExtension.DrawShadowLabel(coin_label_rect, select_item.item.carrot_price.ToString(), buy_coin_style, EltatorUI.GetInstance().shadow_offset);
		}
		
		DrawShopItems();
	}
	
	/// <summary>
	/// Lays every ShopManager item left to right along the bottom edge with a 5 px gap (10 px in HD
	/// mode) and clears the selection. scroll_max is the strip width beyond the screen, trailing
	/// gap included: eight 120 px items give 1000, so on a 480 px screen scroll_max is 520.
	/// </summary>
	public virtual void MakeShopItems(){
		shop_items.Clear();
		
		float item_x = 0;
		Eltator_ShopItemUI item;
		foreach(ShopItem shop_item in ShopManager.shop_items){
			item = EltatorUI.GetInstance().btnShop_Item.Clone();
			item.item = shop_item;
			item.rect = new Rect(item_x, Screen.height - item.GetHeight(), item.GetWidth(), item.GetHeight());
			item_x += item.GetWidth();
			if(EltatorUI.GetInstance().hd_mode)
				item_x += 10;
			else
				item_x += 5;
			shop_items.Add(item);
		}
		
		scroll_max = item_x - Screen.width;
		select_item = null;
	}
	
	public virtual void DrawShopItems(){
		Rect rect;
		Rect select_rect;
		Texture select_texture;
		foreach(Eltator_ShopItemUI shop_item_ui in shop_items){
			if(shop_item_ui.OnGUI(shop_item_scroll_pos.x)){
				// Tapping a purchased item restores the baseline, toggles it with false as the
				// flag and backs up again, so the change becomes the new baseline. Tapping a
				// different unbought item restores the baseline and equips it with true as a
				// try-on, which Stop discards. Tapping the already selected unbought item changes
				// nothing.
				if(UserData.IsPurchasedItem(shop_item_ui.item.name)){
					UserData.RestoreBackupedEquipedData();
					if(UserData.IsEquipedCostumeItem(shop_item_ui.item.name)){
						UserData.UnequipCostumeItem(shop_item_ui.item.name, false);
						UserData.BackupEquipedData();
						EtcModule.LogAnalyticsEvent("UnequipCostumeItem", "{\"item\":\"" + shop_item_ui.item.name + "\"}");
					}else{
						UserData.EquipCostumeItem(shop_item_ui.item.name, false);
						UserData.BackupEquipedData();
						EtcModule.LogAnalyticsEvent("EquipCostumeItem", "{\"item\":\"" + shop_item_ui.item.name + "\"}");
					}
				}else if(select_item != shop_item_ui){
					UserData.RestoreBackupedEquipedData();
					UserData.EquipCostumeItem(shop_item_ui.item.name, true);
				}
				select_item = shop_item_ui;
			}
			
			// The marker is centered above the selected item, scrolls with it, and bobs. For a 60
			// px marker it sits at item.y - 30 and moves 10 px up and down.
			if(select_item == shop_item_ui){
				rect = new Rect();
				select_rect = rect;
				select_texture = EltatorUI.GetInstance().real_select;
				select_rect.x = shop_item_ui.rect.x + (shop_item_ui.rect.width - select_texture.width)/2 + shop_item_scroll_pos.x;
				select_rect.y = shop_item_ui.rect.y - select_texture.height/2 - select_texture.height/6 * Mathf.Sin(Time.time * 12.0f);
				select_rect.width = select_texture.width;
				select_rect.height = select_texture.height;
				GUI.DrawTexture(select_rect, select_texture, ScaleMode.StretchToFill, true, 10.0f);
			}
		}
	}
	
	/// <summary>
	/// The purchase goes ahead only when method is buy_shop_item and result is "other". An item
	/// name that ShopManager cannot find is ignored.
	/// </summary>
	public virtual void AlertView_Callback(string param){
		Debug.Log(param);
		JSONObject response = new JSONObject(param);
		JSONObject result = response.GetField("result");
		JSONObject user_data = response.GetField("user_data");
		JSONObject user_data_method = user_data.GetField("method");
		JSONObject user_data_item_name = user_data.GetField("item_name");
		string method = user_data_method.str;
		if(method == "buy_shop_item"){
			if(result.str == "other"){
				ShopItem shop_item = ShopManager.FindShopItem(user_data_item_name.str);
				if(shop_item != null)
					ShopManager.BuyShopItem(shop_item);
			}
		}
	}
}
