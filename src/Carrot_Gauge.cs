/*
 * Draws a button-based gauge: a bar texture filled from the bottom by hunger_gauge out of 8, with
 * the carrot count centred under the button. Init must run before OnGUI. It picks the HD or SD
 * texture, font and size, then clears the four inspector references, so a second Init would load
 * nulls.
 */
using System;
using UnityEngine;

[Serializable]
public class Carrot_Gauge : Eltator_Button
{
	public Texture tex_bar;
	public Texture tex_bar_hd;
	public Font font;
	public Font font_hd;
	[HideInInspector]
	public Texture real_tex_bar;
	[HideInInspector]
	public Rect bar_rect;
	[HideInInspector]
	public GUIStyle font_style;
	[HideInInspector]
	public Rect font_rect;
    
	public Carrot_Gauge() : base()
	{
		font_style = new GUIStyle();
		font_rect = default(Rect);
	}
    
	public override void Init(bool hd_mode, Rect rect)
	{
		base.Init(hd_mode, rect);
		if (hd_mode)
		{
			real_tex_bar = tex_bar_hd;
			bar_rect = rect;
			bar_rect.width = 95;
			bar_rect.height = 117;
			font_style.font = font_hd;
			font_style.clipping = TextClipping.Overflow;
			font_style.alignment = TextAnchor.MiddleCenter;
			font_style.normal.textColor = Color.white;
			font_rect.x = rect.x + rect.width / 2 - 20;
			font_rect.y = rect.y + rect.height;
			// A 1 x 1 rect with overflow and centred alignment centres the text on a point.
			font_rect.width = 1;
			font_rect.height = 1;
			// Above 1024 px tall the bar size doubles, but the label position is not scaled.
			if (Screen.height > 1024)
			{
				bar_rect.width = bar_rect.width * 2;
				bar_rect.height = bar_rect.height * 2;
			}
		}
		else
		{
			real_tex_bar = tex_bar;
			bar_rect = rect;
			bar_rect.width = 45;
			bar_rect.height = 58;
			font_style.font = font;
			font_style.clipping = TextClipping.Overflow;
			font_style.alignment = TextAnchor.MiddleCenter;
			font_style.normal.textColor = Color.white;
			font_rect.x = rect.x + rect.width / 2 - 10;
			font_rect.y = rect.y + rect.height;
			font_rect.width = 1;
			font_rect.height = 1;
		}
		tex_bar_hd = null;
		tex_bar = null;
		font = null;
		font_hd = null;
	}
    
	public override bool OnGUI()
	{
		if (!enable)
		{
			return false;
		}
		EltatorControl eltator_control = EltatorControl.GetInstance();
		Rect screen_rect = bar_rect;
		Rect source_rect = bar_rect;
		// A hunger_gauge of 4 gives a fill of 0.5, so the lower half of the texture, in normalized
		// coordinates from the bottom, is drawn into the lower half of bar_rect. The value is not
		// clamped to 0..8.
		float fill = eltator_control.hunger_gauge / 8f;
		source_rect.x = 0;
		source_rect.y = 0;
		source_rect.width = 1;
		source_rect.height = fill;
		screen_rect.y = bar_rect.y + bar_rect.height * (1 - fill);
		screen_rect.height = bar_rect.height * fill;
		if (Event.current.type == EventType.Repaint)
		{
			Graphics.DrawTexture(screen_rect, real_tex_bar, source_rect, 0, 0, 0, 0, null);
		}
		// When the base button returns true, the count label is skipped for this event.
		if (base.OnGUI())
		{
			return true;
		}
		UIExtension.DrawShadowLabel(font_rect, eltator_control.carrot_count.ToString(), font_style, 4);
		return false;
	}
}
