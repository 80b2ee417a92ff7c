/*
 * Draws a textured IMGUI button that takes its SD or HD texture set once in Init and then, on each
 * OnGUI, centres the current background inside btn_rect. Init must run before OnGUI, because OnGUI
 * reads the real_ textures and the GUIStyle that Init fills. check swaps the normal image for the
 * on image, and when enable is false nothing is drawn and OnGUI returns false.
 */
using UnityEngine;

[System.Serializable]
public class Eltator_Button
{
	public Texture tex_normal;
	public Texture tex_click;
	public Texture tex_on;
	public Texture tex_off;
	
	public Texture tex_normal_hd;
	public Texture tex_click_hd;
	public Texture tex_on_hd;
	public Texture tex_off_hd;
	
	public bool enable = true;
	public bool check;
	
	private Texture real_normal;
	private Texture real_click;
	private Texture real_on;
	private Texture real_off;
	
	private GUIStyle style = new GUIStyle();
	
	public Rect btn_rect;
	private Rect btn_rect_temp = new Rect();
	
	public virtual void Init(bool hd_mode, Rect rect)
	{
		btn_rect = rect;
		
		if(hd_mode)
		{
			real_normal = tex_normal_hd;
			real_click = tex_click_hd;
			real_on = tex_on_hd;
			real_off = tex_off_hd;
		}
		else
		{
			real_normal = tex_normal;
			real_click = tex_click;
			real_on = tex_on;
			real_off = tex_off;
		}
		
		// From here on only the real_ fields hold the chosen textures; the Inspector fields are
		// emptied.
		tex_normal = null;
		tex_click = null;
		tex_on = null;
		tex_off = null;
		
		tex_normal_hd = null;
		tex_click_hd = null;
		tex_on_hd = null;
		tex_off_hd = null;
		
		style.normal.background = (Texture2D)real_normal;
		style.active.background = (Texture2D)real_click;
		btn_rect.width = real_normal.width;
		btn_rect.height = real_normal.height;
		
		// On screens taller than 1024 pixels the HD rect is doubled, so a 64x32 texture gives a
		// 128x64 rect.
		if(hd_mode && Screen.height > 1024)
		{
			btn_rect.width = btn_rect.width * 2;	
			btn_rect.height = btn_rect.height * 2;	
		}
	}
	
	public virtual bool OnGUI ()
	{
		int bg_width;
		int bg_height;
		
		if(enable)
		{
			if(check)
				style.normal.background = (Texture2D)real_on;
			else
				style.normal.background = (Texture2D)real_normal;
			
			bg_width = style.normal.background.width;
			bg_height = style.normal.background.height;
			
			// The same 1024-pixel rule is applied to the drawn size here, and it does not depend
			// on the HD flag.
			if(Screen.height > 1024)
			{
				bg_width = bg_width * 2;
				bg_height = bg_height * 2;
			}
			
			btn_rect_temp.width = bg_width;
			btn_rect_temp.height = bg_height;
			// Centres the drawn texture in btn_rect. A 100-wide rect at x 10 with a 60-wide
			// texture gives x = (100 - 60) / 2 + 10 = 30.
			btn_rect_temp.x = (btn_rect.width - bg_width) / 2 + btn_rect.x;
			btn_rect_temp.y = (btn_rect.height - bg_height ) / 2 + btn_rect.y;
			
			if(GUI.Button(btn_rect_temp, string.Empty, style))
			{
				return true;
			}
		}
		
		return false;
	}
}
