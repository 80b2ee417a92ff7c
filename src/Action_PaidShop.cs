/*
 * Shows the paid item screen, reached only from the Shop action. On iPhone, entry also requires
 * payments to be enabled and the store items to be ready. MakePaidShopItems clones a template
 * button for each ShopManager item and places them in a column centred below the coin bar. Start
 * resets those entries, so they must already exist to appear. OnGUI draws the background, coin
 * bar, carrot count, items and back button. Voice recording is locked from Start until Stop.
 */
using UnityEngine;

[System.Serializable]
public class Action_PaidShop : Action_Base {
	public	UnityScript.Lang.Array paid_shop_items;
	public	GUIStyle	label_style;
	public Action_PaidShop()
	{
		paid_shop_items = new UnityScript.Lang.Array();
		label_style = new GUIStyle();
	}
	
	public	override	void TryAction()
	{
		// Only the Shop action can lead here; from any other action this call does nothing.
		if(eltator_control.GetCurAction() != (int)ActionType.Shop) return;
		
		// Other platforms skip the payment and store checks and switch straight away.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(!IAPModule.CanMakePayment())
			{
				EtcModule.AlertView(string.Empty, "In App Purchase are disabled", "ok", string.Empty, string.Empty, string.Empty, string.Empty);
				return;
			}
			
			if(!ShopManager.paidshop_item_prepared)
			{
				EtcModule.AlertView(string.Empty, "Store information is being updated. Please try again.", "ok", string.Empty, string.Empty, string.Empty, string.Empty);
				return;
			}
		}
		
		eltator_control.SetCurAction(ActionType.PaidShop);
	}

	public	override	void Start()
	{
		label_style.normal.textColor = Color.white;
		label_style.font = EltatorUI.GetInstance().real_font;
		
		VoiceMan.LockRecord(0);
		
		//대충 둘 다 숨기기
		eltator_control.AllRendererEnable(eltator_control.object_shop, false);
		eltator_control.AllRendererEnable(eltator_control.object_background, false);
		
		//표시 리스트 초기화
		foreach(Eltator_PaidShopItemUI item in paid_shop_items)
		{
			item.Reset();
		}
	}
	
	public	override	void Stop()
	{
		VoiceMan.UnlockRecord();
		
		//대충 둘 다 숨기기
		eltator_control.AllRendererEnable(eltator_control.object_shop, false);
		eltator_control.AllRendererEnable(eltator_control.object_background, false);
	}
	
	public	override	void Update()
	{

	}

	public	override	void OnHitBall()
	{
	}
	
	public	override	void OnHitCarrot()
	{
	}
	
	public	virtual	void MakePaidShopItems()
	{
		// Clearing first means a repeated call rebuilds the list without duplicates.
		paid_shop_items.Clear();

		Texture	base_texture = EltatorUI.GetInstance().btnShop_PaidShopItem.real_base;
		float	width = AndroidHelp.Rescale_Width(base_texture.width);
		float	height = AndroidHelp.Rescale_Height(base_texture.height);
		
		foreach(PaidShopItem item in ShopManager.paid_shop_items)
		{
			//설정하면 알아서 만들다..
			Eltator_PaidShopItemUI	o = EltatorUI.GetInstance().btnShop_PaidShopItem.Clone();
			o.item = item;
			
			paid_shop_items.Add(o);
		}
		
		//y가 됐건 x가 됐건 4픽셀은 덧칠해짐
		float	offset = height;
		
		//아이패드용 + 체리
		if(EltatorUI.GetInstance().hd_mode)
		{
			if(Screen.height > 1024)
			{
				//여백이 매우 넓음
				offset+=16 + height;
			}
			else
			{
				//여백이 넓음
				offset+=8;
			}
		}
		else
		{
			//여백이 필요
			offset+=4;
		}
		
		float		x;
		float		y;
		
		int		index = 0;
		
		if(Screen.height > 1024)
		{
			//다른 버튼이 덧칠 될 수 있으나 무시함
			x = (Screen.width - width * 2) / 2;
			// Centres the whole block of Count × offset in the space below the coin bar. Example:
			// screen 768, bar 100, three rows of 104: 100 + (768 - 100 - 312)/2 = 278.
			y = EltatorUI.GetInstance().shop_coinbar_rect.height 
				+ (Screen.height - EltatorUI.GetInstance().shop_coinbar_rect.height - (offset * paid_shop_items.Count)) / 2;
			
			index = 0;
			foreach(Eltator_PaidShopItemUI o in paid_shop_items)
			{
				// Each item's icon index is its position in the list.
				o.money_icon_index = index;
				o.rect = new Rect(x, y, width * 2, height * 2);
				
				y += offset;
				index++;
			}
		}
		else
		{
			//다른 버튼이 덧칠 될 수 있으나 무시함
			x = (Screen.width - width) / 2;
			y = EltatorUI.GetInstance().shop_coinbar_rect.height 
				+ (Screen.height - EltatorUI.GetInstance().shop_coinbar_rect.height - (offset * paid_shop_items.Count)) / 2;
			
			index = 0;
			foreach(Eltator_PaidShopItemUI o in paid_shop_items)
			{
				o.money_icon_index = index;
				o.rect = new Rect(x, y, width, height);
				
				y += offset;
				index++;
			}
		}
	}
	
	public	override	void OnGUI()
	{
		//배경
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), EltatorUI.GetInstance().real_paidshop_board, ScaleMode.StretchToFill, true, 10);

		//통장에서 주는 화폐
		GUI.DrawTexture(EltatorUI.GetInstance().shop_coinbar_rect, EltatorUI.GetInstance().real_shop_coinbar, ScaleMode.StretchToFill, true, 10);
		
		//상점보유량에서 주어지는 화폐량
		GUI.DrawTexture(EltatorUI.GetInstance().coin_rect, EltatorUI.GetInstance().real_coin, ScaleMode.StretchToFill, true, 10);
		UIExtension.DrawShadowLabel(EltatorUI.GetInstance().coin_label_rect, UserData.carrot.ToString(), label_style, EltatorUI.GetInstance().shadow_offset);
		
		//상품
		foreach(Eltator_PaidShopItemUI item in paid_shop_items)
		{
			item.OnGUI();
		}
		
		//뒤로가기
		if(EltatorUI.GetInstance().btnShop_Back.OnGUI())
		{
			eltator_control.SetCurAction(ActionType.Shop);
		}
	}
}
