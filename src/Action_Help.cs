/*
 * Shows a help overlay linking each touchable body part to a short text label. Start chooses label
 * anchor points in GUI pixels for the display mode and platform. OnPostRender projects the part
 * colliders to the screen every frame, drawing a small ring at each part and a line to its anchor.
 * OnGUI then writes the labels stacked above those anchors. Any touch closes the overlay and hands
 * that same frame to the Normal action.
 */
using UnityEngine;

[System.Serializable]
public class Action_Help : Action_Base {
	/// <summary>
	/// Label anchors in GUI pixels, with y measured from the top. The _from fields hold the
	/// matching projected part positions.
	/// </summary>
	public Vector3 ear;
	public Vector3 eye;
	public Vector3 face;
	public Vector3 body;
	public Vector3 hand;
	public Vector3 foot;
	public GUIStyle font_style;
	
	/// <summary>
	/// Row spacing for stacked labels: text height plus line gap, for example 30 + 4 = 34 in hd
	/// mode.
	/// </summary>
	public float font_height;
	public float font_lheight;
	
	public Vector3 ear_from;
	public Vector3 eye_from;
	public Vector3 face_from;
	public Vector3 body_from;
	public Vector3 hand_from;
	public Vector3 foot_from;
	
	public Action_Help() {
		this.font_style = new GUIStyle();
	}

	public override void TryAction() {
		// Help opens only from the Normal action.
		if (this.eltator_control.GetCurAction() != (int)ActionType.Normal) return;

		this.eltator_control.SetCurAction(ActionType.Help);
	}

	public override void Start() {
		if (EltatorUI.GetInstance().hd_mode) {
			this.ear = new Vector3(410, 200, 0);
			this.eye = new Vector3(195, 348, 0);
			this.face = new Vector3(415, 422, 0);
			this.hand = new Vector3(106, 687, 0);
			this.body = new Vector3(422, 630, 0);
			this.foot = new Vector3(206, 812, 0);
			
			this.font_lheight = 4;
			this.font_height = 30 + this.font_lheight;

			// On the iPhone player with an iPad, screens taller than 1024 get every anchor doubled
			// and the ear, face and body labels shifted right by 200; smaller iPads shift them by
			// 100.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (AndroidHelp.IsIPad()) {
					if (Screen.height > 1024) {
						this.ear = this.ear * 2;
						this.eye = this.eye * 2;
						this.face = this.face * 2;
						this.hand = this.hand * 2;
						this.body = this.body * 2;
						this.foot = this.foot * 2;
						
						this.ear.x += 200;
						this.face.x += 200;
						this.body.x += 200;
					} else {
						this.ear.x += 100;
						this.face.x += 100;
						this.body.x += 100;
					}
				}
			} else if (AndroidHelp.IsAndroid()) {
				// Checked only when not on the iPhone player. Screens under 500 wide pull most
				// labels up and left; wider ones move only the ear label.
				if (Screen.width < 500) {
					this.eye.x -= 40;
					this.ear.x -= 160;
					this.hand.y -= 180;
					this.face.x -= 80;
					this.body.x -= 80;
					this.foot.x -= 60;
					this.foot.y -= 60;
				} else {
					this.ear.x -= 100;
				}
			}
		} else {
			this.ear = new Vector3(188, 99, 0);
			this.face = new Vector3(225, 187, 0);
			this.eye = new Vector3(67, 163, 0);
			this.body = new Vector3(219, 314, 0);
			this.hand = new Vector3(55, 334, 0);
			this.foot = new Vector3(115, 430, 0);
			
			this.font_lheight = 2;
			this.font_height = 16 + this.font_lheight;
		}

		// Voice recording stays locked while help is shown and is unlocked in Stop.
		this.font_style.font = EltatorUI.GetInstance().real_price_font;
		VoiceMan.LockRecord (0);
	}

	public override void Stop() {
		VoiceMan.UnlockRecord ();
	}

	public override void OnPostRender() {
		// Part positions are recomputed on every render because the model moves.
		CalcControlPosition();
		
		UIExtension.StartDrawLine();
		if (EltatorUI.GetInstance().hd_mode) {
			// The last argument is the length of each label's horizontal tail. Negative values
			// point the tail left for the eye, hand and foot labels, and the OnGUI text offsets of
			// -100 and -50 match them.
			this.DrawGuide(this.ear_from, this.ear, 200);
			this.DrawGuide(this.eye_from, this.eye, -100);
			this.DrawGuide(this.face_from, this.face, 100);
			this.DrawGuide(this.body_from, this.body, 100);
			this.DrawGuide(this.hand_from, this.hand, -100);
			this.DrawGuide(this.foot_from, this.foot, -100);
		} else {
			this.DrawGuide(this.ear_from, this.ear, 100);
			this.DrawGuide(this.eye_from, this.eye, -50);
			this.DrawGuide(this.face_from, this.face, 50);
			this.DrawGuide(this.body_from, this.body, 50);
			this.DrawGuide(this.hand_from, this.hand, -50);
			this.DrawGuide(this.foot_from, this.foot, -50);
		}
		
		UIExtension.EndDrawLine();
	}
	
	public virtual void CalcControlPosition() {
		// The ear ring sits 0.05 world units below the ear collider's center.
		this.ear_from = this.GetColliderPoint(this.eltator_control.ear_collider, new Vector3(0, -0.05f, 0));
		this.eye_from = this.GetColliderPoint(this.eltator_control.reye_collider, Vector3.zero);
		// The face point comes from a scene object named FaceGuide, looked up on every call. It is
		// flipped to top-origin y like the collider points.
		this.face_from = Camera.main.WorldToScreenPoint(GameObject.Find("FaceGuide").transform.position);
		this.face_from.y = Screen.height - this.face_from.y;
		this.body_from = this.GetColliderPoint(this.eltator_control.body_collider, Vector3.zero);
		this.hand_from = this.GetColliderPoint(this.eltator_control.rhand_collider, Vector3.zero);
		// The feet share one guide at the midpoint of both foot colliders.
		this.foot_from = (this.GetColliderPoint(this.eltator_control.rfoot_collider, Vector3.zero) + this.GetColliderPoint(this.eltator_control.lfoot_collider, Vector3.zero)) / 2;
	}
	
	public override void OnGUI() {
		Color back_color = new Color(1, 168 / 255.0f, 0);
		// Local baseline offset that shadows the field of the same name; the field still gives the
		// row spacing.
		float font_height = 8;
				
		if (EltatorUI.GetInstance().hd_mode) {
			font_height = 8;
			// Three-line labels put the heading two rows above the anchor and the last row at the
			// anchor plus the offset. For example, the hd ear heading lands at y = 200 + 8 - 68 =
			// 140. Two-line labels start one row up.
			DrawGuideText(this.ear + new Vector3(0, font_height + -this.font_height * 2, 0), "EARS:", back_color);
			DrawGuideText(this.ear + new Vector3(0, font_height + -this.font_height, 0), "TOUCH & HOLD", Color.white);
			DrawGuideText(this.ear + new Vector3(0, font_height, 0), "DRAG & THROW", Color.white);
			
			DrawGuideText(this.eye + new Vector3(-100, font_height + -this.font_height, 0), "EYES:", back_color);
			DrawGuideText(this.eye + new Vector3(-100, font_height, 0), "TOUCH", Color.white);
			
			DrawGuideText(this.face + new Vector3(0, font_height + -this.font_height * 2, 0), "FACE:", back_color);
			DrawGuideText(this.face + new Vector3(0, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.face + new Vector3(0, font_height, 0), "SWIPE", Color.white);
			
			DrawGuideText(this.body + new Vector3(0, font_height + -this.font_height * 2, 0), "BODY:", back_color);
			DrawGuideText(this.body + new Vector3(0, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.body + new Vector3(0, font_height, 0), "RUB", Color.white);
			
			DrawGuideText(this.hand + new Vector3(-100, font_height + -this.font_height, 0), "HANDS:", back_color);
			DrawGuideText(this.hand + new Vector3(-100, font_height, 0), "TOUCH", Color.white);
			
			DrawGuideText(this.foot + new Vector3(-100, font_height + -this.font_height * 2, 0), "FEET:", back_color);
			DrawGuideText(this.foot + new Vector3(-100, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.foot + new Vector3(-100, font_height, 0), "SWIPE", Color.white);
		} else {
			font_height = 4;
			DrawGuideText(this.ear + new Vector3(0, font_height + -this.font_height * 2, 0), "EARS:", back_color);
			DrawGuideText(this.ear + new Vector3(0, font_height + -this.font_height, 0), "TOUCH & HOLD", Color.white);
			DrawGuideText(this.ear + new Vector3(0, font_height, 0), "DRAG & THROW", Color.white);
			
			DrawGuideText(this.eye + new Vector3(-50, font_height + -this.font_height, 0), "EYES:", back_color);
			DrawGuideText(this.eye + new Vector3(-50, font_height, 0), "TOUCH", Color.white);
			
			DrawGuideText(this.face + new Vector3(0, font_height + -this.font_height * 2, 0), "FACE:", back_color);
			DrawGuideText(this.face + new Vector3(0, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.face + new Vector3(0, font_height, 0), "SWIPE", Color.white);
			
			DrawGuideText(this.body + new Vector3(0, font_height + -this.font_height * 2, 0), "BODY:", back_color);
			DrawGuideText(this.body + new Vector3(0, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.body + new Vector3(0, font_height, 0), "RUB", Color.white);
			
			DrawGuideText(this.hand + new Vector3(-50, font_height + -this.font_height, 0), "HANDS:", back_color);
			DrawGuideText(this.hand + new Vector3(-50, font_height, 0), "TOUCH", Color.white);
			
			DrawGuideText(this.foot + new Vector3(-50, font_height + -this.font_height * 2, 0), "FEET:", back_color);
			DrawGuideText(this.foot + new Vector3(-50, font_height + -this.font_height, 0), "TOUCH", Color.white);
			DrawGuideText(this.foot + new Vector3(-50, font_height, 0), "SWIPE", Color.white);
		}
	}

	public override void Update() {
		// A new touch closes help and runs the Normal action's Update in the same frame, so that
		// touch still reaches it.
		if (InputModule.TouchDown()) {
			this.eltator_control.SetCurAction(ActionType.Normal);
			Action_Base normal_action = (Action_Base)this.eltator_control.GetAction(ActionType.Normal);
			normal_action.Update();
		}
	}
	
	public virtual Vector3 GetColliderPoint(Collider c, Vector3 offset) {
		// WorldToScreenPoint measures y from the bottom while GUI drawing measures it from the
		// top, hence the flip.
		Vector3 p = Camera.main.WorldToScreenPoint(c.bounds.center + offset);
		p.y = Screen.height - p.y;
		
		return p;
	}
	
	public virtual void DrawGuideText(Vector3 pos, string text, Color color) {
		// The style is shared, so its color is set before every label.
		this.font_style.normal.textColor = color;
		UIExtension.DrawShadowLabel(new Rect(pos.x, pos.y, 1, 1), text , this.font_style, 2);
	}
	
	public virtual void DrawGuide(Vector3 from, Vector3 to, float diff_x) {
		// Each part ring is an eight-segment polygon of radius from_roll: 18 pixels wide and 4
		// thick in hd mode, 9 and 2 otherwise.
		int quality = 8;
		float from_roll = 0;
		float thickness = 0;
		
		if (EltatorUI.GetInstance().hd_mode) {
			from_roll = 18;
			thickness = 4;
		} else {
			from_roll = 9;
			thickness = 2;
		}
		
		Color line_color = new Color(115 / 255.0f, 183 / 255.0f, 1, 1);			
		for (int i = 0;i < quality;i ++) {
			Vector3 from1 = from + (new Vector3(Mathf.Cos(i * 360.0f / quality * Mathf.Deg2Rad), Mathf.Sin(i * 360.0f / quality * Mathf.Deg2Rad), 0) * from_roll);
			Vector3 from2 = from + (new Vector3(Mathf.Cos((i + 1) * 360.0f / quality * Mathf.Deg2Rad), Mathf.Sin((i + 1) * 360.0f / quality * Mathf.Deg2Rad), 0) * from_roll);
						
			UIExtension.DrawLine(from1, from2, line_color, thickness);
		}
		
		// The connecting line starts on the ring's edge, one radius from the part toward the
		// label, rather than at its center. The two branches differ only in which end each line is
		// drawn from.
		Vector3 vec = to - from;
		if (vec.x < 0) {
			UIExtension.DrawLine(to, to + new Vector3(diff_x, 0, 0), line_color, thickness);
			UIExtension.DrawLine(to, from + (vec * from_roll / vec.magnitude), line_color, thickness);
		} else {
			UIExtension.DrawLine(to + new Vector3(diff_x, 0, 0), to, line_color, thickness);
			UIExtension.DrawLine(from + (vec * from_roll / vec.magnitude), to, line_color, thickness);
		}
	}
}
