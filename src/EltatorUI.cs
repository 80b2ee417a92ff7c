/*
 * Draws the main row of immediate-mode buttons for the character, and lays out the shop,
 * free-cash, score-window and help graphics once at startup. Start picks HD or SD assets partly
 * from screen width. It then computes button and shop rectangles from screen size and platform,
 * copies the chosen variants into the real_* fields and releases the variants it did not pick.
 * Each OnGUI pass fetches EltatorControl and syncs button enable and check flags with the current
 * action. It then draws the buttons and turns each press into a SendMessage to the character plus
 * an analytics event. OnPostRender forwards to the current action's own OnPostRender.
 */
using UnityEngine;

[System.Serializable]
public class EltatorUI : MonoBehaviour
{
	/// <summary>
	/// Refreshed from EltatorControl.GetInstance at the top of OnGUI and OnPostRender, before
	/// ProcessActionChange and DrawMainGUI read it.
	/// </summary>
	EltatorControl	eltator_control;
	/// <summary>
	/// Receiver of every SendMessage in DrawMainGUI; OnGUI resets it to the control's GameObject on
	/// each pass.
	/// </summary>
	GameObject		eltator;

	public GUIStyle	btnStyle	= new GUIStyle();
	/// <summary>
	/// Start sets this to 64x64 in HD mode or 32x32 otherwise. The main buttons use twice this
	/// size, for example 128x128 in HD.
	/// </summary>
	public Vector2	btnSize;
	/// <summary>
	/// Assigned in Start, so GetInstance returns null before then.
	/// </summary>
	static EltatorUI instance = null;
 	
	public Texture icon_loading_sd;
	public Texture icon_loading_hd;
	/// <summary>
	/// Start overwrites this with the HD or SD loading icon, so a value set in the Inspector is
	/// replaced.
	/// </summary>
	public Texture icon_loading;
 	public Texture check_texture;
	public GUIStyle	message_box_style		= new GUIStyle();

	// Main UIbtn
	public Carrot_Gauge		btnCarrot		= new Carrot_Gauge();
	public Eltator_Button		btnTrampoline	= new Eltator_Button();
	public Eltator_Button		btnJumprope		= new Eltator_Button();
	public Eltator_Button		btnDance		= new Eltator_Button();
	public Eltator_Button		btnRandom		= new Eltator_Button();
 	public Eltator_Button		btnShop			= new Eltator_Button();
 	public Eltator_Button		btnMoregames	= new Eltator_Button();
 	public Eltator_Button		btnHelp			= new Eltator_Button();
 	// Main UIbtn

 	// shop
 	public Eltator_Button		btnShop_Back	= new Eltator_Button();
  	public Eltator_ShopItemUI btnShop_Item	= new Eltator_ShopItemUI();  
  	public Eltator_PaidShopItemUI btnShop_PaidShopItem = new Eltator_PaidShopItemUI();  
  	public Texture			shop_coinbar;
  	public Texture			shop_coinbar_hd;
  	/// <summary>
  	/// Each real_* field receives whichever SD or HD asset Start picks. Drawing code should read
  	/// these, because Start nulls many of the plain and _hd source fields afterwards.
  	/// </summary>
  	public Texture			real_shop_coinbar;
 	public Rect				shop_coinbar_rect;
  	public Texture			coin;
  	public Texture			coin_hd;
  	public Texture			real_coin;
 	public Rect				coin_rect;
 	public Rect				coin_label_rect;
	// shop - purchase button
	public Eltator_Button		btnShop_Buy		= new Eltator_Button();
 	public Rect				buy_coin_rect;
 	public Font				font;
 	public Font				font_hd;
 	public Font				real_font;
	public Font				price_font;
	public Font				price_font_hd;
	public Font				real_price_font;
	public Texture			select;
	public Texture			select_hd;
	public Texture			real_select;
	public Texture			paidshop_board;
	public Texture			paidshop_board_hd;
	public Texture			real_paidshop_board;
	/// <summary>
	/// Start forces this to false when Screen.width is 320 or less; otherwise the serialized value
	/// stands. For example, a 320-wide screen gets SD, while a 640-wide screen keeps HD if it is
	/// enabled.
	/// </summary>
	public bool				hd_mode = true;
	public float			shadow_offset = 2.0f;
	public Material			line_mat;
 	// shop - purchase button
 	// shop
  	
  	// free cash
  	public Texture			freecash_notif;
  	public Texture			freecash_notif_hd;
  	public Texture			real_freecash_notif;
 	public Rect				freecash_rect;
 	public Rect				freecash_coin_rect;
  	// free cash
	
	// score window
  	public Texture			score_window;
  	public Texture			score_window_hd;
  	public Texture			real_score_window;
 	public Rect				score_window_rect;
 	public Rect				score_window_score_rect;
  	// score window
 	
 	// trampoline
  	public Texture			trampoline_carrot;
  	public Texture			trampoline_carrot_hd;
  	public Texture			real_trampoline_carrot;
  	public TrampolineHelp	trampoline_help = new TrampolineHelp();
  	// trampoline
  	
  	// jumprope
  	public JumpropeHelp		jumprope_help = new JumpropeHelp();
  	// jumprope
  	
	// Object_Dance-hungry
	public Texture			hungry_hd;
	public Texture			hungry;
	/// <summary>
	/// Hidden in the Inspector because Start always overwrites it with hungry or hungry_hd.
	/// </summary>
	[HideInInspector]
	public Texture			real_hungry;
	// Object_Dance-hungry

 	ActionType					last_action_type = ActionType.Normal; 
 	
	public static EltatorUI GetInstance()
	{ 	
		return instance; 
	}
	
	/// <summary>
	/// All layout depends on Screen size at the moment Start runs; a later resolution or
	/// orientation change does not trigger a new layout.
	/// </summary>
	public virtual void  Start()
	{
		instance = this;

		// On iPhone players all audio starts paused, and it stays paused until other code clears
		// AudioListener.pause.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		   AudioListener.pause = true;		

		if(Screen.width <= 320)
			hd_mode = false;
		
		if(hd_mode){
			btnSize.x = 64;
			btnSize.y = 64;
		}else{
			btnSize.x = 32;
			btnSize.y = 32;
		}
				
		// Only width and height feed the button rects: twice btnSize, which is 128 in HD and 64 in
		// SD.
		Rect	rect	= new Rect();
		
		// load
		if(hd_mode){
			// HD branch: selects the _hd fonts and textures, and places buttons in a left column
			// at x 12 and a right column offset from the screen's right edge.
			rect.x		= 0;
			rect.y		= 8;
 			rect.width	= btnSize.x *2;
			rect.height	= btnSize.y *2;
			
			real_font			= font_hd;
			real_price_font		= price_font_hd;
			icon_loading		= icon_loading_hd;
			real_select			= select_hd;
			real_paidshop_board	= paidshop_board_hd;
			
			if(Application.platform == RuntimePlatform.Android){
				// Android screens shorter than 960 pixels pull the random, shop, help and
				// more-games buttons up to y 480 and 600, instead of the 540 and 660 used on
				// taller screens.
				if(Screen.height < 960) {
					btnTrampoline.Init(	hd_mode, new Rect(12,			160, rect.width, rect.height));
					btnJumprope.Init(	hd_mode, new Rect(12,			280, rect.width, rect.height));
					btnRandom.Init(		hd_mode, new Rect(12,			480, rect.width, rect.height));
					btnShop.Init(		hd_mode, new Rect(12,			600, rect.width, rect.height));
					
					btnCarrot.Init(		hd_mode, new Rect(Screen.width - 96 - 10, 130, rect.width, rect.height));
					btnDance.Init(		hd_mode, new Rect(Screen.width - 96, 			280, rect.width, rect.height));
					btnHelp.Init(		hd_mode, new Rect(Screen.width - 96, 			480, rect.width, rect.height));
					btnMoregames.Init(	hd_mode, new Rect(Screen.width - 96, 			600, rect.width, rect.height));
				}else{
					btnTrampoline.Init(	hd_mode, new Rect(12,			160, rect.width, rect.height));
					btnJumprope.Init(	hd_mode, new Rect(12,			280, rect.width, rect.height));
					btnRandom.Init(		hd_mode, new Rect(12,			540, rect.width, rect.height));
					btnShop.Init(		hd_mode, new Rect(12,			660, rect.width, rect.height));

					btnCarrot.Init(		hd_mode, new Rect(Screen.width - 96 - 10, 130, rect.width, rect.height));
					btnDance.Init(		hd_mode, new Rect(Screen.width - 96, 			280, rect.width, rect.height));
					btnHelp.Init(		hd_mode, new Rect(Screen.width - 96, 			540, rect.width, rect.height));
					btnMoregames.Init(	hd_mode, new Rect(Screen.width - 96, 			660, rect.width, rect.height));
				}
			}else if(Screen.height > 1024){
				btnTrampoline.Init(	hd_mode, new Rect(24,			320, 	   rect.width *2, rect.height*2));
				btnJumprope.Init(	hd_mode, new Rect(24,			560, 	   rect.width *2, rect.height*2));
				btnRandom.Init(		hd_mode, new Rect(24,			1080, 	   rect.width *2, rect.height*2));
				btnShop.Init(		hd_mode, new Rect(24,			1320, 	   rect.width *2, rect.height*2));

				// The right column is measured from the screen edge. For example, on a 1536-wide
				// screen the carrot gauge sits at x 1536 - 212 = 1324.
				btnCarrot.Init(		hd_mode, new Rect(Screen.width - 106*2, 	260, rect.width *2, rect.height*2));
				btnDance.Init(		hd_mode, new Rect(Screen.width - 96*2, 		560, rect.width *2, rect.height*2));
				btnHelp.Init(		hd_mode, new Rect(Screen.width - 96*2, 		1080, rect.width *2, rect.height*2));
				btnMoregames.Init(	hd_mode, new Rect(Screen.width - 96*2, 		1320, rect.width *2, rect.height*2));
			}else{
				btnTrampoline.Init(	hd_mode, new Rect(12,			160, rect.width, rect.height));
				btnJumprope.Init(	hd_mode, new Rect(12,			280, rect.width, rect.height));
				btnRandom.Init(		hd_mode, new Rect(12,			540, rect.width, rect.height));
				btnShop.Init(		hd_mode, new Rect(12,			660, rect.width, rect.height));

				btnCarrot.Init(		hd_mode, new Rect(Screen.width - 96 - 10, 130, rect.width, rect.height));
				btnDance.Init(		hd_mode, new Rect(Screen.width - 96, 			280, rect.width, rect.height));
				btnHelp.Init(		hd_mode, new Rect(Screen.width - 96, 			540, rect.width, rect.height));
				btnMoregames.Init(	hd_mode, new Rect(Screen.width - 96, 			660, rect.width, rect.height));
			}
			real_freecash_notif		= freecash_notif_hd;
 			freecash_coin_rect		= new Rect(84, 155, 174, 73);
			
			real_score_window		= score_window_hd;
  			score_window_score_rect	= new Rect(12, 155, 265, 73);
 			
 			real_trampoline_carrot	= trampoline_carrot_hd;
 			
 			trampoline_help.Init(hd_mode);
 			
 			jumprope_help.Init(hd_mode);
 			
 			// Passing true to DestroyImmediate destroys the asset itself. In the editor that would
 			// delete it from the project, so the unused SD fonts are only destroyed in player
 			// builds.
 			if(!Application.isEditor){
	 			DestroyImmediate (font, true);
	 			DestroyImmediate (price_font, true);
 			}
			// The references are cleared in the editor too, so nothing later reaches the unused or
			// destroyed fonts through these fields.
			font		= null;
			price_font	= null;
			
			real_hungry = hungry_hd;
		}else{
			// SD branch: the same button layout at half scale with SD assets, for example the left
			// column at x 6 with y 90/150/270/330.
			rect.x		= 0;
			rect.y		= 4;
			rect.width	= btnSize.x *2;
			rect.height	= btnSize.y *2;
			
			real_font			= font;
			real_price_font		= price_font;
			icon_loading		= icon_loading_sd;
			real_select			= select;
			real_paidshop_board	= paidshop_board;
			
			// The SD left column has no Android or tall-screen variants; every SD device gets
			// these positions.
			btnTrampoline.Init(	hd_mode, new Rect(6,			90, rect.width, rect.height));
			btnJumprope.Init(	hd_mode, new Rect(6,			150, rect.width, rect.height));
			btnRandom.Init(		hd_mode, new Rect(6,			270, rect.width, rect.height));
			btnShop.Init(		hd_mode, new Rect(6,			330, rect.width, rect.height));

			btnCarrot.Init(		hd_mode, new Rect(Screen.width - 48 - 5, 75, rect.width, rect.height));
			btnDance.Init(		hd_mode, new Rect(Screen.width - 48, 	150, rect.width, rect.height));
			btnHelp.Init(		hd_mode, new Rect(Screen.width - 48, 	270, rect.width, rect.height));
			btnMoregames.Init(	hd_mode, new Rect(Screen.width - 48, 	330, rect.width, rect.height));
						
			real_freecash_notif	= freecash_notif;
			freecash_coin_rect	= new Rect(43, 77, 87, 37);
			
			real_score_window		= score_window;
  			score_window_score_rect	= new Rect(5, 77, 134, 37);

 			real_trampoline_carrot	= trampoline_carrot;
 			trampoline_help.Init(hd_mode);
 			
 			jumprope_help.Init(hd_mode);
			
			if(!Application.isEditor){
	 			DestroyImmediate (font_hd, true);
	 			DestroyImmediate (price_font_hd, true);
 			}
	 		font_hd			= null;
	 		price_font_hd		= null;
	 		
	 		real_hungry = hungry;
		}
		
		// Centres the notice using integer math before storing the result as a float. For example,
		// a 961x640 screen with a 400x300 texture gives x = 561/2 = 280 and y = 170. A null
		// texture here throws NullReferenceException.
		freecash_rect.x		= (Screen.width  - real_freecash_notif.width)/2;
		freecash_rect.y		= (Screen.height - real_freecash_notif.height)/2;
		freecash_rect.width	= real_freecash_notif.width;
		freecash_rect.height= real_freecash_notif.height;
		
		score_window_rect.x			= (Screen.width - real_score_window.width)/2;
		score_window_rect.y			= (Screen.height - real_score_window.height)/2;
		score_window_rect.width		= real_score_window.width;
		score_window_rect.height	= real_score_window.height;
		
		// load
		
		// shop - initialize
 		btnShop_Item.Create(hd_mode);
 		
 		// Both shop UIs are created with the final hd_mode, and btnShop_Item is created before its
 		// GetHeight feeds the buy-button position below.
 		btnShop_PaidShopItem.Create(hd_mode);
 		
		float	shop_coinbar_y;
 		// Three shop layouts follow: HD on screens taller than 1024 pixels at doubled sizes, other
 		// HD screens at 1x with HD textures, and SD at half scale.
 		if(hd_mode){
 			if(Screen.height > 1024){
 				shop_coinbar_y = 0;
	 			real_shop_coinbar = shop_coinbar_hd;
				// The bar is 40 pixels narrower than the screen and centred, leaving a 20-pixel
				// margin on each side. Its height is twice the texture height.
				shop_coinbar_rect.width 	= Screen.width - 40;
				shop_coinbar_rect.height 	= real_shop_coinbar.height *2;
				shop_coinbar_rect.y 		= shop_coinbar_y*2;
				shop_coinbar_rect.x		= (Screen.width - shop_coinbar_rect.width)/2;
	
	 			real_coin = coin_hd;
				coin_rect.width 	= real_coin.width*2;
				coin_rect.height	= real_coin.height*2;
				coin_rect.x			= shop_coinbar_rect.x + 20;
				// Centres the doubled coin vertically in the bar. For example, a bar 120 pixels
				// high with an 80-pixel coin gives an offset of 20.
				coin_rect.y			= shop_coinbar_rect.y + (shop_coinbar_rect.height - real_coin.height*2)/2;
				
 				coin_label_rect.x		= coin_rect.x + coin_rect.width + 10;
				coin_label_rect.y		= coin_rect.y + 30;			
				// The label width leaves room for the coin plus 240 pixels. For example, on a
				// 1536-wide screen the bar is 1496 wide, and with an 80-pixel coin the label gets
				// 1176.
				coin_label_rect.width	= shop_coinbar_rect.width - coin_rect.width - 120 - 20 - 100;
				coin_label_rect.height	= 120;
				
				Rect shop_back_rect = new Rect();
				// The back button sits 40 pixels in from the right edge and is centred vertically
				// in the bar using its doubled height of 138.
				shop_back_rect.x		= Screen.width - 134 - 20*2;
				shop_back_rect.y		= shop_coinbar_rect.y + (shop_coinbar_rect.height - 69*2)/2;
				shop_back_rect.width	= 134;
				shop_back_rect.height	= 138;
				btnShop_Back.Init(hd_mode, shop_back_rect);
 				
 				Rect shop_buy_rect = new Rect();
				shop_buy_rect.width 	= 456;
				shop_buy_rect.height	= 150;
				shop_buy_rect.x			= (Screen.width - shop_buy_rect.width)/2;
				// Stacks the buy button above the shop item strip with a 114-pixel gap. For
				// example, a 2048-high screen with a 300-high strip gives y = 2048 - 300 - 150 -
				// 114 = 1484.
				shop_buy_rect.y			= Screen.height - btnShop_Item.GetHeight() - shop_buy_rect.height - 114;
				btnShop_Buy.Init(hd_mode, shop_buy_rect);
	
				// The coin amount area inside the buy button skips 138 pixels on the left and 22
				// pixels at the top.
				buy_coin_rect.x 		= shop_buy_rect.x + 69*2;
				buy_coin_rect.width 	= shop_buy_rect.width - 69*2;
				buy_coin_rect.height 	= shop_buy_rect.height - 11*2;
				buy_coin_rect.y 		= shop_buy_rect.y + 11*2;
			}else{
 				// This HD layout uses the _hd textures at their native size rather than doubled.
 				shop_coinbar_y = 0;
 				
	 			real_shop_coinbar = shop_coinbar_hd;
				shop_coinbar_rect.width 	= Screen.width - 20;
				shop_coinbar_rect.height 	= real_shop_coinbar.height;
				shop_coinbar_rect.y 		= shop_coinbar_y;
				shop_coinbar_rect.x		= (Screen.width - shop_coinbar_rect.width)/2;
	
	 			real_coin = coin_hd;
				coin_rect.width 	= real_coin.width;
				coin_rect.height	= real_coin.height;
				coin_rect.x			= shop_coinbar_rect.x + 10;
				coin_rect.y			= shop_coinbar_rect.y + (shop_coinbar_rect.height - real_coin.height)/2;
				
 				coin_label_rect.x		= coin_rect.x + coin_rect.width + 5;
				coin_label_rect.y		= coin_rect.y;
				// Reserves 120 pixels beside the coin; for example, a 940-wide bar with a 40-pixel
				// coin leaves 780.
				coin_label_rect.width	= shop_coinbar_rect.width - coin_rect.width - 55 - 5 - 60;
				coin_label_rect.height	= 60;
				
				Rect shop_back_rect = new Rect();
				shop_back_rect.x		= Screen.width - 67 - 10*2;
				shop_back_rect.y		= shop_coinbar_rect.y + (shop_coinbar_rect.height - 69)/2;
				shop_back_rect.width	= 67;
				shop_back_rect.height	= 69;
				btnShop_Back.Init(hd_mode, shop_back_rect);
 				
 				Rect shop_buy_rect = new Rect();
				shop_buy_rect.width 	= 228;
				shop_buy_rect.height	= 75;
				shop_buy_rect.x			= (Screen.width - shop_buy_rect.width)/2;
				// Here the gap below the buy button is 17 + 40 = 57 pixels, compared with 114 on
				// taller screens.
				shop_buy_rect.y			= Screen.height - btnShop_Item.GetHeight() - shop_buy_rect.height - 17 - 40;
				btnShop_Buy.Init(hd_mode, shop_buy_rect);
	
				buy_coin_rect.x 		= shop_buy_rect.x + 69;
				buy_coin_rect.width 	= shop_buy_rect.width - 69;
				buy_coin_rect.height 	= shop_buy_rect.height - 11;
				buy_coin_rect.y 		= shop_buy_rect.y + 11;
			}
 		}else{
  			// The SD shop layout uses the plain textures, for example a 34x35 back button 10
  			// pixels in from the right edge.
  			shop_coinbar_y = 0;
 			real_shop_coinbar = shop_coinbar;
			shop_coinbar_rect.width 	= Screen.width - 10;
			shop_coinbar_rect.height 	= real_shop_coinbar.height;
			shop_coinbar_rect.y 		= shop_coinbar_y;
			shop_coinbar_rect.x			= (Screen.width - shop_coinbar_rect.width)/2;

 			real_coin = coin;
			coin_rect.width 	= real_coin.width;
			coin_rect.height	= real_coin.height;
			coin_rect.x			= shop_coinbar_rect.x + 5;
			coin_rect.y			= shop_coinbar_rect.y + (shop_coinbar_rect.height - real_coin.height)/2;
			
 			coin_label_rect.x		= coin_rect.x + coin_rect.width + 2;
			coin_label_rect.y		= coin_rect.y + 1;			
			coin_label_rect.width	= shop_coinbar_rect.width - coin_rect.width - 27 - 2 - 30;
			coin_label_rect.height	= 30;
			
			Rect shop_back_rect = new Rect();
			shop_back_rect.x		= Screen.width - 34 - 10;
			shop_back_rect.y		= shop_coinbar_rect.y + (shop_coinbar_rect.height - 35)/2;
			shop_back_rect.width	= 34;
			shop_back_rect.height	= 35;
			btnShop_Back.Init(hd_mode, shop_back_rect);
			
			Rect shop_buy_rect = new Rect();
			shop_buy_rect.width	= 114;
			shop_buy_rect.height	= 38;
			shop_buy_rect.x		= (Screen.width - shop_buy_rect.width)/2;
			shop_buy_rect.y		= Screen.height - btnShop_Item.GetHeight() - shop_buy_rect.height - 8 - 20;
			btnShop_Buy.Init(hd_mode, shop_buy_rect);

			buy_coin_rect.x 	= shop_buy_rect.x + 33;
			buy_coin_rect.width = shop_buy_rect.width - 33;
			buy_coin_rect.height= shop_buy_rect.height - 10;
			// The offset is 5 while the height shrinks by 10, so the area is padded 5 pixels top
			// and bottom. In HD the offset equals the height reduction instead.
			buy_coin_rect.y = shop_buy_rect.y + 5;
  		}
 		// shop - initialize
 		
 		shop_coinbar		= null;
 		// Once the real_* fields are set, the source variants are dropped. The four font fields
 		// are nulled here again, which covers the ones the chosen branch did not clear.
 		shop_coinbar_hd		= null;
 		freecash_notif		= null;
 		freecash_notif_hd	= null;
 		score_window		= null;
 		score_window_hd		= null;
 		paidshop_board		= null;
 		paidshop_board_hd	= null;
 		font				= null;
 		price_font			= null;
 		font_hd				= null;
 		price_font_hd		= null;
	}
	
	/// <summary>
	/// Fetches EltatorControl every GUI pass and draws nothing until it exists.
	/// </summary>
	public virtual void  OnGUI()	{	
		// Because the control is refetched on every pass, the UI picks it up as soon as it exists,
		// with no need for an order between the two Starts.
		eltator_control	= EltatorControl.GetInstance();
		
		if(eltator_control == null)
			return;
		
		// The character GameObject is refreshed together with the control, so SendMessage always
		// targets the current one.
		eltator			= eltator_control.gameObject;
		
		// Runs before DrawMainGUI so that enable and check flags already match the current action
		// when the buttons are drawn in this same pass.
		ProcessActionChange();		
		
		DrawMainGUI();
	}
    
    /// <summary>
    /// Like OnGUI, this does nothing until EltatorControl exists.
    /// </summary>
    public virtual void OnPostRender()
    {
		// Unity calls OnPostRender only on scripts attached to a camera. Each call forwards to
		// whichever action is current.
		eltator_control	= EltatorControl.GetInstance();
		if(eltator_control == null)
			return;
		
		// The current action's integer indexes GetAction. The explicit cast throws
		// InvalidCastException if a non-null entry is not an Action_Base.
		Action_Base action = (Action_Base)eltator_control.GetAction(eltator_control.GetCurAction());
		if(action != null){
			action.OnPostRender();
		}
    }
	
	public virtual void  ProcessActionChange()	{		
		// Reconfigures only when the current action differs from the one recorded on an earlier
		// pass, so the flags are not rewritten every frame.
		if((int)last_action_type != eltator_control.GetCurAction())
		{
			ActionType	cur_action	= (ActionType)eltator_control.GetCurAction();

			// For example, switching from Normal to Trampoline disables every button except the
			// trampoline button, which stays enabled and becomes checked.
			if(cur_action == ActionType.Trampoline){
				btnCarrot.enable		= false;
				btnTrampoline.enable	= true;
				btnJumprope.enable		= false;
				btnDance.enable			= false;
				btnRandom.enable		= false;
				btnShop.enable			= false;
				btnMoregames.enable		= false;
				btnHelp.enable			= false;

				btnTrampoline.check		= true;
				btnJumprope.check		= false;
				btnDance.check			= false;
			}else if(cur_action == ActionType.Jumprope){
				btnCarrot.enable		= false;
				btnTrampoline.enable	= false;
				btnJumprope.enable		= true;
				btnDance.enable			= false;
				btnRandom.enable		= false;
				btnShop.enable			= false;
				btnMoregames.enable		= false;
				btnHelp.enable			= false;

				btnTrampoline.check		= false;
				btnJumprope.check		= true;
				btnDance.check			= false;
			}else if(cur_action == ActionType.Dance){
				btnCarrot.enable		= false;
				btnTrampoline.enable	= false;
				btnJumprope.enable		= false;
				btnDance.enable			= true;
				btnRandom.enable		= false;
				btnShop.enable			= false;
				btnMoregames.enable		= false;
				btnHelp.enable			= false;

				btnTrampoline.check		= false;
				btnJumprope.check		= false;
				btnDance.check			= true;
			}else{
				// Any other action re-enables every button and clears all checks. This includes
				// Normal and also Dance_Game, Dance_Zombie and Skate, where DrawMainGUI draws
				// nothing anyway.
				btnCarrot.enable		= true;
				btnTrampoline.enable	= true;
				btnJumprope.enable		= true;
				btnDance.enable			= true;
				btnRandom.enable		= true;
				btnShop.enable			= true;
				btnMoregames.enable		= true;
				btnHelp.enable			= true;

				btnTrampoline.check		= false;
				btnJumprope.check		= false;
				btnDance.check			= false;
			}
			
			// Recorded after the flags are set, so later passes skip this block until the action
			// changes again.
			last_action_type = (ActionType)eltator_control.GetCurAction();
		}
	}
	
	public virtual void  DrawMainGUI()	{
		// During these three actions no button is drawn or polled, so none of their messages can
		// be sent.
		if(eltator_control.GetCurAction() == (int)ActionType.Dance_Game
		|| eltator_control.GetCurAction() == (int)ActionType.Dance_Zombie
		|| eltator_control.GetCurAction() == (int)ActionType.Skate
		)
			return;
		
		// Each button's OnGUI returns true on the pass it is pressed. A press calls the named
		// method on every script on the character's GameObject and logs an analytics event with an
		// empty parameter. Buttons are polled in this fixed order.
		if(btnCarrot.OnGUI()) {
			eltator.SendMessage("Object_Carrot");
			EtcModule.LogAnalyticsEvent("Action_Carrot", string.Empty);
		}
		if(btnTrampoline.OnGUI()) {
			eltator.SendMessage("Object_Trampoline");
	        EtcModule.LogAnalyticsEvent("Action_Trampoline", string.Empty);
		}
		if(btnJumprope.OnGUI()) {
			eltator.SendMessage("Object_Jumprope");
		    EtcModule.LogAnalyticsEvent("Action_Jumprope", string.Empty);
		}

		if(btnDance.OnGUI()) {
			eltator.SendMessage("Object_Dance");
	        EtcModule.LogAnalyticsEvent("Action_Dance", string.Empty);
		}
		if(btnRandom.OnGUI()) {
			eltator.SendMessage("Object_Random");
	        EtcModule.LogAnalyticsEvent("Action_Random", string.Empty);
		}
		if(btnShop.OnGUI()) {
			eltator.SendMessage("Object_Shop");
			EtcModule.LogAnalyticsEvent("Action_Shop", string.Empty);
		}
		if(btnMoregames.OnGUI()) {
			eltator.SendMessage("Object_Moregames");
		    EtcModule.LogAnalyticsEvent("Action_Moregames", string.Empty);
		}
		if(btnHelp.OnGUI()) {
			eltator.SendMessage("Object_Help");
		    EtcModule.LogAnalyticsEvent("Action_Help", string.Empty);
		}
	}
}
