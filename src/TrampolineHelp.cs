/*
 * Shows a centered, looping tilt animation with a countdown label below it. The label counts 5 to
 * 1 and then shows "Ready !", after which both slide off screen and IsEnd turns true. Init must
 * run first, Start resets the timer, and each Draw call advances it.
 */
using UnityEngine;

[System.Serializable]
public class TrampolineHelp {
	public Texture[] tilt_texture;
	public Texture[] tilt_texture_hd;
	public Texture[] real_tilt_texture;
	public Rect tilt_rect = new Rect();
	
	private float ani_time;
	
	private GUIStyle label_style = new GUIStyle();
	private Rect label_rect = new Rect();
	
	private bool end;
	
	public virtual void Init(bool hd_mode){
		if(hd_mode){
			real_tilt_texture = tilt_texture_hd;
			if(Screen.height > 1024){
				tilt_rect.width = real_tilt_texture[0].width * 2;
				tilt_rect.height = real_tilt_texture[0].height * 2;
				tilt_rect.x = (Screen.width - tilt_rect.width)/2;
				tilt_rect.y = (Screen.height - tilt_rect.height)/2;
			}else{
				tilt_rect.width = real_tilt_texture[0].width;
				tilt_rect.height = real_tilt_texture[0].height;
				tilt_rect.x = (Screen.width - tilt_rect.width)/2;
				tilt_rect.y = (Screen.height - tilt_rect.height)/2;
			}
			// The label rect is the image rect moved down by one image height, so the text sits
			// just below the frames.
			label_rect = tilt_rect;
			label_rect.y += label_rect.height;
		}else{
			real_tilt_texture = tilt_texture;
			tilt_rect.width = real_tilt_texture[0].width;
			tilt_rect.height = real_tilt_texture[0].height;
			tilt_rect.x = (Screen.width - tilt_rect.width)/2;
			tilt_rect.y = (Screen.height - tilt_rect.height)/2;
			label_rect = tilt_rect;
			label_rect.y += label_rect.height;
		}
		tilt_texture_hd = null;
		tilt_texture = null;
		
		label_style.font = EltatorUI.GetInstance().real_font;
		label_style.normal.textColor = Color.white;
		label_style.alignment = TextAnchor.UpperCenter;
	}
	
	public virtual void Start(){
		ani_time = 0.0f;
		end = false;
	}
	
	public virtual void Draw(){
		// sec is 5 minus the whole seconds elapsed: 0–1 s shows 5, 5–7 s shows "Ready !", and from
		// 7 s end is set and nothing is drawn.
		int sec = (int)ani_time;
		string label_text = null;
		sec = 5 - sec;
		if(sec < -1){
			end = true;
			return;
		}else{
			if(sec < 1)
				label_text = "Ready !";
			else
				label_text = sec.ToString();
		}
		
		Rect label_rect = this.label_rect;
		Rect tilt_rect = this.tilt_rect;
		
		// During 6–7 s the label slides down and the image slides up, until both are a full screen
		// height away at 7 s.
		if(sec < 0){
			label_rect.y += Screen.height * (ani_time - 6);
			tilt_rect.y -= Screen.height * (ani_time - 6);
		}
		UIExtension.DrawShadowLabel(label_rect, label_text, label_style, 2);
		
		// The frame advances every 0.35 s and wraps, e.g. 1.0 s gives index 2.
		int texture_index = (int)(ani_time/0.35f);
		texture_index = texture_index%real_tilt_texture.Length;
		GUI.DrawTexture(tilt_rect, real_tilt_texture[texture_index], ScaleMode.StretchToFill, true, 0.0f);
		ani_time += Time.deltaTime;
	}
	
	public virtual bool IsEnd(){
		return end;
	}
}
