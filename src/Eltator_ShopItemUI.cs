/*
 * Draws shop tiles with Unity's immediate-mode GUI. Eltator_ShopItemUI is a clickable tile whose
 * background shows purchase state, with a lazily loaded icon and an equipped badge.
 * Eltator_PaidShopItemUI follows touches itself and starts a paid purchase. Each tile's
 * Create(hd_mode) must run before sizing or drawing: it fills the real_ fields from one texture
 * set and, in player builds, destroys the other set. Drawn sizes double when the screen is taller
 * than 1024 pixels. UIExtension supplies the shadowed label the paid tile uses and GL line
 * helpers, and PurchasedItem reads a name and amount from paired JSON rows.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// A tile for a shop item; OnGUI reports clicks to its caller instead of acting on them.
/// </summary>
[Serializable]
public class Eltator_ShopItemUI
{
	/// <summary>
	/// Source textures for both resolutions; Create clears all six, so later code reads only the
	/// real_ fields.
	/// </summary>
	public UnityEngine.Texture tex_back;

	public UnityEngine.Texture tex_back_purchased;

	public UnityEngine.Texture tex_equiped;

	public UnityEngine.Texture tex_back_hd;

	public UnityEngine.Texture tex_back_purchased_hd;

	public UnityEngine.Texture tex_equiped_hd;

	/// <summary>
	/// The texture set chosen by Create; GetWidth, GetHeight and OnGUI read these and are null
	/// before Create runs.
	/// </summary>
	private UnityEngine.Texture real_back;

	private UnityEngine.Texture real_back_purchased;

	private UnityEngine.Texture real_equiped;

	/// <summary>
	/// Unscrolled position; OnGUI adds the scroll offset to a copy each frame.
	/// </summary>
	public UnityEngine.Rect rect;

	public ShopItem item;

	/// <summary>
	/// One style reused across frames; OnGUI swaps its background on every call according to
	/// purchase state.
	/// </summary>
	private UnityEngine.GUIStyle style;

	public Eltator_ShopItemUI()
	{
		style = new UnityEngine.GUIStyle();
	}

	/// <summary>
	/// Destroying with allowDestroyingAssets true is skipped in the editor, so project assets are
	/// left intact there.
	/// </summary>
	public virtual void Create(bool hd_mode)
	{
		if (hd_mode)
		{
			real_back = tex_back_hd;
			real_back_purchased = tex_back_purchased_hd;
			real_equiped = tex_equiped_hd;
			if (!UnityEngine.Application.isEditor)
			{
				UnityEngine.Object.DestroyImmediate(tex_back, true);
				UnityEngine.Object.DestroyImmediate(tex_back_purchased, true);
				UnityEngine.Object.DestroyImmediate(tex_equiped, true);
			}
		}
		else
		{
			real_back = tex_back;
			real_back_purchased = tex_back_purchased;
			real_equiped = tex_equiped;
			if (!UnityEngine.Application.isEditor)
			{
				UnityEngine.Object.DestroyImmediate(tex_back_hd, true);
				UnityEngine.Object.DestroyImmediate(tex_back_purchased_hd, true);
				UnityEngine.Object.DestroyImmediate(tex_equiped_hd, true);
			}
		}
		tex_back_hd = null;
		tex_back_purchased_hd = null;
		tex_equiped_hd = null;
		tex_back = null;
		tex_back_purchased = null;
		tex_equiped = null;
	}

	/// <summary>
	/// Copies texture references, so the clone shares the same texture objects; item, rect and the
	/// style are not copied, and the clone gets a fresh style.
	/// </summary>
	public virtual Eltator_ShopItemUI Clone()
	{
		Eltator_ShopItemUI clone = new Eltator_ShopItemUI();
		clone.tex_back = this.tex_back;
		clone.tex_back_purchased = this.tex_back_purchased;
		clone.tex_equiped = this.tex_equiped;
		clone.tex_back_hd = this.tex_back_hd;
		clone.tex_back_purchased_hd = this.tex_back_purchased_hd;
		clone.tex_equiped_hd = this.tex_equiped_hd;
		clone.real_back = this.real_back;
		clone.real_back_purchased = this.real_back_purchased;
		clone.real_equiped = this.real_equiped;
		return clone;
	}

	public virtual int GetWidth()
	{
		// Example: a 200-pixel-wide background on a 1536-pixel-high screen reports 400; on a
		// 768-pixel-high screen, 200.
		return (UnityEngine.Screen.height > 1024) ? real_back.width * 2 : real_back.width;
	}

	public virtual int GetHeight()
	{
		return (UnityEngine.Screen.height > 1024) ? real_back.height * 2 : real_back.height;
	}

	/// <summary>
	/// Returns true only when the tile's button was clicked this frame; a missing item, an
	/// offscreen tile or no click all return false.
	/// </summary>
	public virtual bool OnGUI(float scroll_offset)
	{
		if (RuntimeServices.EqualityOperator(item, null))
		{
			return false;
		}
		// Scrolling a local copy keeps this.rect at its unscrolled x for the next frame.
		UnityEngine.Rect rect = this.rect;
		rect.x += scroll_offset;
		// Culls tiles wholly off the left or right edge; e.g. x -300 and width 200 gives a right
		// edge of -100, so nothing is drawn.
		if (rect.x + rect.width < 0 || rect.x > UnityEngine.Screen.width)
		{
			return false;
		}
		if (UserData.IsPurchasedItem(item.name))
		{
			style.normal.background = (UnityEngine.Texture2D)real_back_purchased;
			style.active.background = (UnityEngine.Texture2D)real_back_purchased;
		}
		else
		{
			style.normal.background = (UnityEngine.Texture2D)real_back;
			style.active.background = (UnityEngine.Texture2D)real_back;
		}
		// The button with no text draws the background and detects the click; returning here skips
		// the icon and badge for that frame.
		if (UnityEngine.GUI.Button(rect, string.Empty, style))
		{
			return true;
		}
		// The loading placeholder fills the slot before the load starts, so this branch is not
		// entered again while the placeholder is set.
		if (item.icon_texture == null)
		{
			item.icon_texture = EltatorUI.GetInstance().icon_loading;
			item.LoadIconTexture();
		}
		UnityEngine.Rect icon_rect = default(UnityEngine.Rect);
		float icon_width = item.icon_texture.width;
		float icon_height = item.icon_texture.height;
		if (UnityEngine.Screen.height > 1024)
		{
			icon_width *= 2f;
			icon_height *= 2f;
		}
		icon_rect.width = icon_width;
		icon_rect.height = icon_height;
		// Centres the icon in the tile; e.g. tile width 200 and icon width 128 places it 36 pixels
		// in from rect.x.
		icon_rect.x = (rect.width - icon_rect.width) / 2f + rect.x;
		icon_rect.y = (rect.height - icon_rect.height) / 2f + rect.y;
		UnityEngine.GUI.DrawTexture(icon_rect, item.icon_texture, UnityEngine.ScaleMode.StretchToFill, true, 10f);
		// The badge needs both conditions: purchased and equipped according to UserData's backup.
		if (UserData.IsPurchasedItem(item.name) && UserData.IsEquipedCostumeItemOnBackup(item.name))
		{
			UnityEngine.Rect badge_rect = default(UnityEngine.Rect);
			if (UnityEngine.Screen.height > 1024)
			{
				badge_rect.width = real_equiped.width * 2f;
				badge_rect.height = real_equiped.height * 2f;
			}
			else
			{
				badge_rect.width = real_equiped.width;
				badge_rect.height = real_equiped.height;
			}
			// Puts the badge at 55% of the tile width and raises it by 35% of its own height so it
			// overhangs the top edge; e.g. tile width 200 and badge height 40 give x + 110 and y -
			// 14.
			badge_rect.x = rect.x + rect.width * 5.5f / 10f;
			badge_rect.y = rect.y - badge_rect.height * 3.5f / 10f;
			UnityEngine.GUI.DrawTexture(badge_rect, real_equiped, UnityEngine.ScaleMode.StretchToFill, true, 0f);
		}
		return false;
	}
}

/// <summary>
/// A paid-currency tile. Its textures, styles and fonts are set up by Create(hd_mode), which needs
/// EltatorUI's fonts to be ready.
/// </summary>
[Serializable]
public class Eltator_PaidShopItemUI
{
	public UnityEngine.Texture tex_base;

	public UnityEngine.Texture tex_base_hd;

	/// <summary>
	/// Indexed by money_icon_index, one icon per pack.
	/// </summary>
	public UnityEngine.Texture[] tex_money_icons;

	public UnityEngine.Texture[] tex_money_icons_hd;

	public UnityEngine.Texture tex_noads;

	public UnityEngine.Texture tex_noads_hd;

	public UnityEngine.Texture real_base;

	public UnityEngine.Texture real_noads;

	public UnityEngine.Texture[] real_money_icons;

	public UnityEngine.Rect rect;

	public PaidShopItem item;

	/// <summary>
	/// Must be a valid index into real_money_icons, since OnGUI indexes it unchecked.
	/// </summary>
	public int money_icon_index;

	public UnityEngine.GUIStyle base_style;

	public UnityEngine.GUIStyle coin_style;

	public UnityEngine.GUIStyle price_style;

	/// <summary>
	/// Set when a touch begins inside the tile, so a touch-up counts as a tap only if this tile saw
	/// the press; cleared on every touch-up and by Reset.
	/// </summary>
	private bool last_down;

	public Eltator_PaidShopItemUI()
	{
		base_style = new UnityEngine.GUIStyle();
		coin_style = new UnityEngine.GUIStyle();
		price_style = new UnityEngine.GUIStyle();
	}

	/// <summary>
	/// Only the unused money-icon array field is set to null; the other source fields keep their
	/// references after destruction.
	/// </summary>
	public virtual void Create(bool hd_mode)
	{
		if (hd_mode)
		{
			real_noads = tex_noads_hd;
			real_base = tex_base_hd;
			real_money_icons = tex_money_icons_hd;
			if (!UnityEngine.Application.isEditor)
			{
				UnityEngine.Object.DestroyImmediate(tex_noads, true);
				UnityEngine.Object.DestroyImmediate(tex_base, true);
				for (int i = 0; i < tex_money_icons.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(tex_money_icons[i], true);
				}
			}
			tex_money_icons = null;
		}
		else
		{
			real_noads = tex_noads;
			real_base = tex_base;
			real_money_icons = tex_money_icons;
			if (!UnityEngine.Application.isEditor)
			{
				UnityEngine.Object.DestroyImmediate(tex_noads_hd, true);
				UnityEngine.Object.DestroyImmediate(tex_base_hd, true);
				for (int i = 0; i < tex_money_icons_hd.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(tex_money_icons_hd[i], true);
				}
			}
			tex_money_icons_hd = null;
		}
		// Runs after texture selection because base_style's background comes from real_base; the
		// fonts come from the EltatorUI singleton, which must already hold them.
		base_style.normal.textColor = UnityEngine.Color.white;
		base_style.normal.background = (UnityEngine.Texture2D)real_base;
		coin_style.normal.textColor = UnityEngine.Color.white;
		coin_style.active.textColor = UnityEngine.Color.blue;
		coin_style.font = EltatorUI.GetInstance().real_font;
		coin_style.alignment = UnityEngine.TextAnchor.MiddleCenter;
		price_style.normal.textColor = UnityEngine.Color.white;
		price_style.font = EltatorUI.GetInstance().real_price_font;
		price_style.alignment = UnityEngine.TextAnchor.MiddleCenter;
		price_style.clipping = UnityEngine.TextClipping.Overflow;
	}

	/// <summary>
	/// GUIStyle is a reference type, so the clone shares all three styles and the colour changes
	/// OnGUI makes affect both; item, rect, money_icon_index and the source icon arrays are not
	/// copied.
	/// </summary>
	public virtual Eltator_PaidShopItemUI Clone()
	{
		Eltator_PaidShopItemUI clone = new Eltator_PaidShopItemUI();
		clone.tex_base = this.tex_base;
		clone.tex_base_hd = this.tex_base_hd;
		clone.tex_noads = this.tex_noads;
		clone.tex_noads_hd = this.tex_noads_hd;
		clone.real_base = this.real_base;
		clone.real_noads = this.real_noads;
		clone.real_money_icons = this.real_money_icons;
		clone.coin_style = this.coin_style;
		clone.base_style = this.base_style;
		clone.price_style = this.price_style;
		return clone;
	}

	public virtual void Reset()
	{
		last_down = false;
	}

	public virtual void OnGUI()
	{
		if (RuntimeServices.EqualityOperator(item, null))
		{
			return;
		}
		bool pressed = false;
		bool tapped = false;
		// pressed gives the pressed look; tapped marks a tap that began and ended inside the rect
		// with a recorded press, which is what starts a purchase.
		if (InputModule.TouchDown() && EtcModule.InvYPtInRect(rect, InputModule.touch_start.pos))
		{
			pressed = true;
			last_down = true;
		}
		if (InputModule.TouchMove() && EtcModule.InvYPtInRect(rect, InputModule.touch_move.pos))
		{
			pressed = true;
		}
		if (InputModule.TouchUp())
		{
			if (EtcModule.InvYPtInRect(rect, InputModule.touch_start.pos) && EtcModule.InvYPtInRect(rect, InputModule.touch_end.pos))
			{
				pressed = true;
				if (last_down)
				{
					tapped = true;
				}
			}
			last_down = false;
		}
		// On iPhone, purchase only when a price string other than "N/A" is present; on Android
		// always; on other platforms a tap buys nothing.
		if (tapped)
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				if (item.price_string != "N/A")
				{
					ShopManager.BuyPaidShopItem(item);
				}
			}
			else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				ShopManager.BuyPaidShopItem(item);
			}
		}
		// A pressed tile is drawn lower by 8 pixels on tall HD screens, 4 in HD and 2 otherwise,
		// and its text turns pale yellow.
		UnityEngine.Rect tile_rect = rect;
		if (pressed)
		{
			if (EltatorUI.GetInstance().hd_mode)
			{
				if (UnityEngine.Screen.height > 1024)
				{
					tile_rect.y = tile_rect.y + 8f;
				}
				else
				{
					tile_rect.y = tile_rect.y + 4f;
				}
			}
			else
			{
				tile_rect.y = tile_rect.y + 2f;
			}
			coin_style.normal.textColor = new UnityEngine.Color(1f, 1f, 0.6f);
			price_style.normal.textColor = new UnityEngine.Color(1f, 1f, 0.6f);
		}
		else
		{
			coin_style.normal.textColor = UnityEngine.Color.white;
			price_style.normal.textColor = UnityEngine.Color.white;
		}
		UnityEngine.GUI.DrawTexture(tile_rect, real_base, UnityEngine.ScaleMode.StretchToFill, true, 10f);
		UnityEngine.Texture money_icon = real_money_icons[money_icon_index];
		UnityEngine.Rect icon_rect = new UnityEngine.Rect(tile_rect.x, tile_rect.y, money_icon.width, money_icon.height);
		if (EltatorUI.GetInstance().hd_mode)
		{
			if (UnityEngine.Screen.height > 1024)
			{
				icon_rect.x = icon_rect.x + 32f;
				// On tall screens the icon is doubled and its y offset is tile height minus twice
				// (icon height + 16); e.g. icon 64 and tile 300 give 140, so the 128-pixel icon
				// ends 32 pixels above the bottom.
				icon_rect.y = icon_rect.y + (tile_rect.height + (-money_icon.height - 16) * 2);
				icon_rect.width = icon_rect.width * 2f;
				icon_rect.height = icon_rect.height * 2f;
			}
			else
			{
				icon_rect.x = icon_rect.x + 16f;
				icon_rect.y = icon_rect.y + (tile_rect.height - money_icon.height - 16f);
			}
		}
		else
		{
			icon_rect.x = icon_rect.x + 8f;
			icon_rect.y = icon_rect.y + (tile_rect.height - money_icon.height - 8f);
		}
		UnityEngine.GUI.DrawTexture(icon_rect, money_icon, UnityEngine.ScaleMode.StretchToFill, true, 10f);
		// The no-ads badge sits at the tile's top-left while ads have not been permanently hidden.
		if (!UserData.ads_permanently_hided)
		{
			UnityEngine.Rect noads_rect = default(UnityEngine.Rect);
			if (UnityEngine.Screen.height > 1024)
			{
				noads_rect.width = real_noads.width * 2;
				noads_rect.height = real_noads.height * 2;
			}
			else
			{
				noads_rect.width = real_noads.width;
				noads_rect.height = real_noads.height;
			}
			noads_rect.x = tile_rect.x;
			noads_rect.y = tile_rect.y;
			UnityEngine.GUI.DrawTexture(noads_rect, real_noads, UnityEngine.ScaleMode.StretchToFill, true, 10f);
		}
		// The amount label moves down 38 pixels on tall HD screens, 8 in HD and 4 otherwise.
		UnityEngine.Rect amount_rect = tile_rect;
		if (EltatorUI.GetInstance().hd_mode)
		{
			amount_rect.y = amount_rect.y + 8f;
			if (UnityEngine.Screen.height > 1024)
			{
				amount_rect.y = amount_rect.y + 30f;
			}
		}
		else
		{
			amount_rect.y = amount_rect.y + 4f;
		}
		UIExtension.DrawShadowLabel(amount_rect, item.amount.ToString(), coin_style, EltatorUI.GetInstance().shadow_offset);
		// The price label is skipped when AndroidHelp reports Android; its box uses fixed offsets,
		// with the tall-screen values twice the HD ones.
		if (!AndroidHelp.IsAndroid())
		{
			UnityEngine.Rect target_rect = tile_rect;
			if (EltatorUI.GetInstance().hd_mode)
			{
				if (UnityEngine.Screen.height > 1024)
				{
					target_rect.x = target_rect.x + 860f;
					target_rect.y = target_rect.y + 122f;
					target_rect.width = 274f;
					target_rect.height = 100f;
				}
				else
				{
					target_rect.x = target_rect.x + 430f;
					target_rect.y = target_rect.y + 61f;
					target_rect.width = 137f;
					target_rect.height = 50f;
				}
			}
			else
			{
				target_rect.x = target_rect.x + 213f;
				target_rect.y = target_rect.y + 30f;
				target_rect.width = 69f;
				target_rect.height = 26f;
			}
			UIExtension.DrawShadowLabel(target_rect, item.price_string, price_style, EltatorUI.GetInstance().shadow_offset / 2f);
		}
	}
}

[Serializable]
public class UIExtension : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Filled from EltatorUI on the first StartDrawLine and reused afterwards.
	/// </summary>
	[NonSerialized]
	public static UnityEngine.Material line_mat;

	public void Main()
	{
	}

	/// <summary>
	/// Draws the text twice: a shadow at 10% brightness shifted left and down by offset, then the
	/// original colour on top. Outside HD mode the offset is halved with a floor of 1; e.g. 3
	/// becomes 1.5 and 1 becomes 1. The text colour is restored, but the clipping stays set to
	/// Overflow.
	/// </summary>
	public static void DrawShadowLabel(UnityEngine.Rect target_rect, string text, UnityEngine.GUIStyle style, float offset)
	{
		UnityEngine.Color old;
		if (!EltatorUI.GetInstance().hd_mode)
		{
			offset /= 2f;
			if (offset < 1f)
			{
				offset = 1f;
			}
		}
		old = style.normal.textColor;
		UnityEngine.Color shadow = style.normal.textColor;
		shadow.r *= 0.1f;
		shadow.g *= 0.1f;
		shadow.b *= 0.1f;
		style.normal.textColor = shadow;
		style.clipping = UnityEngine.TextClipping.Overflow;
		UnityEngine.GUI.Label(new UnityEngine.Rect(target_rect.x - offset, target_rect.y + offset, target_rect.width, target_rect.height), text, style);
		style.normal.textColor = old;
		UnityEngine.GUI.Label(target_rect, text, style);
	}

	/// <summary>
	/// Opens a GL LINES batch in pixel coordinates; DrawLine calls belong between this and
	/// EndDrawLine, which pops the pushed matrix.
	/// </summary>
	public static void StartDrawLine()
	{
		if (!line_mat)
		{
			line_mat = EltatorUI.GetInstance().line_mat;
		}
		UnityEngine.GL.PushMatrix();
		line_mat.SetPass(0);
		UnityEngine.GL.LoadPixelMatrix();
		UnityEngine.GL.Begin(UnityEngine.GL.LINES);
		line_mat.SetPass(0);
	}

	public static void EndDrawLine()
	{
		UnityEngine.GL.End();
		UnityEngine.GL.PopMatrix();
	}

	public static void DrawLine(UnityEngine.Vector3 pointA, UnityEngine.Vector3 pointB, UnityEngine.Color color, float width)
	{
		// GUI points have y growing downward, while GL pixel coordinates have y growing upward, so
		// y is flipped against the screen height.
		pointA.y = UnityEngine.Screen.height - pointA.y;
		pointA.z = 0f;
		pointB.y = UnityEngine.Screen.height - pointB.y;
		pointB.z = 0f;
		// Thickness comes from stacking one-pixel lines, each one pixel lower on screen; e.g.
		// width 3 draws offsets 0, 1 and 2, and width 2.5 also draws three.
		for (int i = 0; i < width; i++)
		{
			UnityEngine.GL.Color(color);
			UnityEngine.GL.Vertex(pointA + new UnityEngine.Vector3(0f, -i, 0f));
			UnityEngine.GL.Color(color);
			UnityEngine.GL.Vertex(pointB + new UnityEngine.Vector3(0f, -i, 0f));
		}
	}
}

[Serializable]
public class PurchasedItem
{
	public string name;

	public int amount;

	/// <summary>
	/// Pairs each header column name with the value at the same index; a count mismatch returns
	/// false with no field changed, and unknown column names are ignored.
	/// </summary>
	public virtual bool Parse(JSONObject header, JSONObject item)
	{
		if (header.list.Count != item.list.Count)
		{
			return false;
		}
		for (int i = 0; i < header.list.Count; i++)
		{
			object value = item.list[i];
			if (!(value is JSONObject))
			{
				// Entries that are not already JSONObject go through Boo's runtime coercion before
				// the cast.
				value = RuntimeServices.Coerce(value, typeof(JSONObject));
			}
			JSONObject field = (JSONObject)value;
			string key = header[i].str;
			if (key == "name")
			{
				name = field.str;
			}
			else if (key == "amount")
			{
				// The numeric value is truncated toward zero to an int; e.g. 2.9 becomes 2.
				amount = (int)field.n;
			}
		}
		return true;
	}
}
