/*
 * Runs the trampoline mini-game as one action of the eltator character. TryAction asks for the
 * Trampoline action when idle. Start resets position, speed, colliders, camera and help. Update
 * then moves the character each frame under -4.9 gravity, bouncing it whenever it falls below
 * height 2.75, and shooting carrots or balls 0.2 s after each bounce once the help has ended.
 * OnHitCarrot raises the score and OnHitBall ends the round. EndTrampoline sets the Release step,
 * in which Update glides the character back to start_pos and, on landing, returns it to the Normal
 * action. OnGUI draws the high score, the help and the carrot count.
 */
using System;
using UnityEngine;

[Serializable]
public class Action_Trampoline : Action_Base
{
	/// <summary>
	/// Velocity in world units per second. In Run, tilt sets x within -1.5..1.5. Each bounce sets y
	/// to 3, and y drops by 4.9 per second every frame.
	/// </summary>
	private Vector3 trampoline_speed;
	/// <summary>
	/// None while inactive, Run while bouncing, Release while gliding back after EndTrampoline;
	/// Update does nothing in None.
	/// </summary>
	private TrampolineStep trampoline_step;
	private Renderer trampoline_renderer;
	private Animation trampoline_animation;
	private float trampoline_last_shoot_time;
	/// <summary>
	/// Carrots caught this round; it also sets the shooting difficulty in Update and is compared
	/// with high_score at the end.
	/// </summary>
	private int trampoline_carrot_gain;
	private float trampoline_last_bounce_time;
	/// <summary>
	/// Zero means no shot is pending. A bounce sets it 0.2 s ahead and the shot clears it, so at
	/// most one volley follows each bounce.
	/// </summary>
	private float trampoline_next_shoot_time;
	private GameObject background_mesh;
	private Collider trampoline_collider;
	private GUIStyle label_style;
	private Rect label_rect;
	private Rect carrot_rect;
	private TrampolineHelp help;
	/// <summary>
	/// Read once in Start. EndTrampoline saves a higher score but does not update this field, so
	/// the on-screen value stays as loaded until the next Start.
	/// </summary>
	private int high_score;
	private GUIStyle high_score_style;
	private Rect high_score_rect;
    
	public Action_Trampoline() : base()
	{
		label_style = new GUIStyle();
		high_score_style = new GUIStyle();
		high_score_rect = default(Rect);
		// Idle on layer -1 and jump-ups on layer 1 let a queued jump-up play over the looping idle
		// pose; the trampoline mesh gets the same split for bounce and idle.
		eltator_animation["trampoline_jump_idle"].layer = -1;
		eltator_animation["trampoline_jumpup"].layer = 1;
		eltator_animation["trampoline_jumpup_02"].layer = 1;
		eltator_animation["trampoline_jumpup_03"].layer = 1;
		eltator_animation["trampoline_jumpup_04"].layer = 1;
		eltator_control.object_trampoline.animation["trampoline_bounce"].layer = 1;
		eltator_control.object_trampoline.animation["trampoline_idle"].layer = -1;
		eltator_control.object_trampoline.animation.Stop();
		trampoline_step = TrampolineStep.None;
		background_mesh = GameObject.Find("/background/eltator@bg_ground");
		trampoline_renderer = GameObject.Find("Mesh").renderer;
		trampoline_animation = eltator_control.object_trampoline.animation;
		trampoline_collider = GameObject.Find("Mesh").collider;
		// The trampoline mesh stays hidden and non-colliding until Start turns both on.
		trampoline_collider.enabled = false;
		trampoline_renderer.enabled = false;
		// Above 320 px wide, the count label sits at y 118, or at y 236 with double height on
		// screens taller than 1024 px. Otherwise it sits at y 74. The high score line is placed
		// one text height above the bottom edge.
		if (Screen.width > 320)
		{
			label_style.font = EltatorUI.GetInstance().real_font;
			label_style.alignment = TextAnchor.MiddleCenter;
			if (Screen.height > 1024)
			{
				label_rect = new Rect(0, 236, Screen.width, 160);
			}
			else
			{
				label_rect = new Rect(0, 118, Screen.width, 80);
			}
			high_score_style.font = EltatorUI.GetInstance().real_price_font;
			high_score_rect = new Rect(10, Screen.height - 40, Screen.width, 40);
		}
		else
		{
			label_style.font = EltatorUI.GetInstance().real_font;
			label_style.alignment = TextAnchor.MiddleCenter;
			label_rect = new Rect(0, 74, Screen.width, 40);
			high_score_style.font = EltatorUI.GetInstance().real_price_font;
			high_score_rect = new Rect(5, Screen.height - 20, Screen.width, 20);
		}
	}
    
	public override void TryAction()
	{
		// Enters or leaves only from Normal or Trampoline. Otherwise the press is ignored.
		if (eltator_control.GetCurAction() != (int)ActionType.Normal && eltator_control.GetCurAction() != (int)ActionType.Trampoline)
		{
			return;
		}
		// The same button starts the round when idle and ends it from Run or Release.
		if (trampoline_step == TrampolineStep.None)
		{
			eltator_control.SetCurAction(ActionType.Trampoline);
		}
		else
		{
			EndTrampoline();
			EtcModule.LogAnalyticsEvent("Trampoline_End_Btn", string.Empty);
		}
	}
    
	public override void Start()
	{
		eltator_control.SetMainAniType(MainAniType.Trampoline, 0);
		eltator_control.gameObject.transform.position = eltator_control.start_pos;
		// The round opens with an upward speed of 3, so the character rises before gravity brings
		// it to the first bounce.
		trampoline_speed = new Vector3(0, 3, 0);
		trampoline_renderer.enabled = true;
		trampoline_animation.Stop();
		trampoline_step = TrampolineStep.Run;
		trampoline_last_shoot_time = Time.time;
		background_mesh.layer = 0;
		trampoline_carrot_gain = 0;
		// Only body, feet and head can be hit during the round; BallControl and BallCarrotControl
		// react to body and head contact only.
		eltator_control.body_collider.enabled = true;
		eltator_control.lfoot_collider.enabled = true;
		eltator_control.rfoot_collider.enabled = true;
		eltator_control.lhand_collider.enabled = false;
		eltator_control.rhand_collider.enabled = false;
		eltator_control.leye_collider.enabled = false;
		eltator_control.reye_collider.enabled = false;
		eltator_control.head_collider.enabled = true;
		eltator_control.ear_collider.enabled = false;
		trampoline_last_bounce_time = 0;
		trampoline_next_shoot_time = 0;
		// The ground and trampoline colliders are on only during the round; EndTrampoline turns
		// both off.
		eltator_control.ground_collider.enabled = true;
		trampoline_collider.enabled = true;
		Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomOut2);
		PlayAudioOneShot(Action_Base.eltator_sound.trampoline_bounce);
		help = EltatorUI.GetInstance().trampoline_help;
		help.Start();
		// Voice recording and the idle timer are paused here and restored in Stop, which
		// EndTrampoline does not call itself.
		VoiceMan.LockRecord(0);
		EtcModule.DisableIdleTimer();
		high_score = EtcModule.GetHighScore("trampoline");
		eltator_control.planted_carrot_root.SetActiveRecursively(false);
	}
    
	public override void Stop()
	{
		VoiceMan.UnlockRecord();
		EtcModule.EnableIdleTimer();
		eltator_control.planted_carrot_root.SetActiveRecursively(true);
	}
    
	public virtual void EndTrampoline()
	{
		trampoline_renderer.enabled = false;
		Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomIn);
		// Release hands Update over to the glide back to start_pos. The step returns to None only
		// on landing, so a TryAction press or a ball hit during Release runs EndTrampoline again.
		trampoline_step = TrampolineStep.Release;
		background_mesh.layer = 8;
		eltator_control.body_collider.enabled = true;
		eltator_control.lfoot_collider.enabled = true;
		eltator_control.rfoot_collider.enabled = true;
		eltator_control.lhand_collider.enabled = true;
		eltator_control.rhand_collider.enabled = true;
		eltator_control.leye_collider.enabled = true;
		eltator_control.reye_collider.enabled = true;
		eltator_control.head_collider.enabled = true;
		eltator_control.ear_collider.enabled = true;
		eltator_control.ground_collider.enabled = false;
		trampoline_collider.enabled = false;
		// If this runs more than once in a round, the save and score display repeat, because
		// trampoline_carrot_gain is reset only in Start.
		if (trampoline_carrot_gain > high_score)
		{
			EtcModule.SaveHighScore("trampoline", trampoline_carrot_gain);
		}
		if (trampoline_carrot_gain > 0)
		{
			eltator_control.Show_Score(trampoline_carrot_gain);
		}
	}
    
	public override void OnHitCarrot()
	{
		trampoline_carrot_gain++;
		PlayAudioOneShot(Action_Base.eltator_sound.eltator_trampolin[EtcModule.IntRandom(0, 2)]);
		PlayAudioOneShot(Action_Base.eltator_sound.trampoline_eat);
		eltator_control.IncreaseCarrot(1);
	}
    
	public override void OnHitBall()
	{
		// The hit sound and the analytics event with the carrot count fire only before Release;
		// EndTrampoline itself runs on every hit.
		if (trampoline_step != TrampolineStep.Release)
		{
			PlayAudioOneShot(Action_Base.eltator_sound.eltator_trampoline_hit);
			EtcModule.LogAnalyticsEvent("Trampoline_End_HitBall", "{\"count\":" + trampoline_carrot_gain + "}");
		}
		EndTrampoline();
	}
    
	public virtual void DrawHighScore()
	{
		high_score_style.normal.textColor = Color.white;
		string text = "HighScore:" + high_score;
		UIExtension.DrawShadowLabel(high_score_rect, text, high_score_style, EltatorUI.GetInstance().shadow_offset);
	}
    
	public override void OnGUI()
	{
		DrawHighScore();
		// Until the help finishes, it replaces the carrot counter, and Update fires no
		// projectiles.
		if (!help.IsEnd())
		{
			help.Draw();
		}
		else
		{
			label_style.normal.textColor = Color.green;
			string text = trampoline_carrot_gain.ToString();
			GUIContent content = new GUIContent();
			content.text = text;
			Vector2 text_size = label_style.CalcSize(content);
			Texture real_trampoline_carrot = EltatorUI.GetInstance().real_trampoline_carrot;
			// Centres the icon and number as one group: with a 960 px screen, a 64 px icon and 40
			// px of text, left_x = (960 - 104) / 2 = 428.
			float left_x = (Screen.width - (text_size.x + real_trampoline_carrot.width)) / 2;
			if (EltatorUI.GetInstance().hd_mode)
			{
				// HD screens taller than 1024 px double every size and offset. For example, a 64
				// px icon and 30 px text height give a label y of (118 + 17 + 15) * 2 = 300.
				if (Screen.height > 1024)
				{
					carrot_rect.x = (Screen.width - (text_size.x + real_trampoline_carrot.width) * 2) / 2;
					carrot_rect.y = 236;
					carrot_rect.width = real_trampoline_carrot.width * 2;
					carrot_rect.height = real_trampoline_carrot.height * 2;
					label_rect.x = carrot_rect.x + (real_trampoline_carrot.width + 4) * 2;
					label_rect.y = (118 + (real_trampoline_carrot.height - text_size.y) / 2 + 15) * 2;
					label_rect.width = text_size.x * 2;
					label_rect.height = text_size.y * 2;
				}
				else
				{
					carrot_rect.x = left_x;
					carrot_rect.y = 118;
					carrot_rect.width = real_trampoline_carrot.width;
					carrot_rect.height = real_trampoline_carrot.height;
					label_rect.x = left_x + real_trampoline_carrot.width + 4;
					label_rect.y = 118 + (real_trampoline_carrot.height - text_size.y) / 2 + 15;
					label_rect.width = text_size.x;
					label_rect.height = text_size.y;
				}
			}
			else
			{
				carrot_rect.x = left_x;
				carrot_rect.y = 74;
				carrot_rect.width = real_trampoline_carrot.width;
				carrot_rect.height = real_trampoline_carrot.height;
				label_rect.x = left_x + real_trampoline_carrot.width + 2;
				label_rect.y = 74 + (real_trampoline_carrot.height - text_size.y) / 2 + 7;
				label_rect.width = text_size.x;
				label_rect.height = text_size.y;
			}
			GUI.DrawTexture(carrot_rect, real_trampoline_carrot, ScaleMode.StretchToFill, true, 10);
			UIExtension.DrawShadowLabel(label_rect, text, label_style, EltatorUI.GetInstance().shadow_offset);
		}
	}
    
	/// <summary>
	/// lane 0 shoots at x-0.3, 1 at x+0.3, any other at the centre, -10.7. Any nonzero kind fires a
	/// carrot, 0 fires a ball.
	/// </summary>
	public virtual void ShootBall(int lane, int kind)
	{
		GameObject projectile;
		if (kind != 0)
		{
			projectile = (GameObject)UnityEngine.Object.Instantiate(eltator_control.object_ball_carrot);
			projectile.animation.Stop();
			// Each projectile gets its Rigidbody, controller and collider at runtime; the
			// controller is handed the body and head colliders it reports contact with.
			projectile.AddComponent("Rigidbody");
			BallCarrotControl ball_carrot_control = (BallCarrotControl)projectile.AddComponent("BallCarrotControl");
			ball_carrot_control.body_collider = eltator_control.body_collider;
			ball_carrot_control.head_collider = eltator_control.head_collider;
			ball_carrot_control.eltator = eltator_control.gameObject;
			CapsuleCollider capsule = (CapsuleCollider)projectile.AddComponent("CapsuleCollider");
			capsule.center = new Vector3(-2.235174E-08f, 0, -0.05f);
			capsule.radius = 0.06f;
			capsule.height = 0.2850411f;
			// Direction 2 aligns the capsule with the local z axis.
			capsule.direction = 2;
		}
		else
		{
			projectile = (GameObject)UnityEngine.Object.Instantiate(eltator_control.object_ball);
			projectile.animation.Stop();
			projectile.AddComponent("Rigidbody");
			BallControl ball_control = (BallControl)projectile.AddComponent("BallControl");
			ball_control.body_collider = eltator_control.body_collider;
			ball_control.head_collider = eltator_control.head_collider;
			ball_control.eltator = eltator_control.gameObject;
			SphereCollider sphere = (SphereCollider)projectile.AddComponent("SphereCollider");
			sphere.radius = 0.1f;
		}
		// This sets gravity for the whole physics scene, not only this projectile, and it does so
		// on every shot.
		Physics.gravity = new Vector3(0, -5, 0);
		// The spawn x of -10.7 is the midpoint of the -11.1..-10.3 range the character is held in.
		projectile.transform.position = new Vector3(-10.7f, 2.146814f, -1.336377f);
		if (lane == 0)
		{
			Vector3 position = projectile.transform.position;
			position.x = projectile.transform.position.x + -0.3f;
			projectile.transform.position = position;
		}
		else if (lane == 1)
		{
			Vector3 position = projectile.transform.position;
			position.x = projectile.transform.position.x + 0.3f;
			projectile.transform.position = position;
		}
		// After scaling, the force is (0, 234, -180), launching the projectile up and toward
		// negative z. The torque spins it about y by a random amount in -100..100.
		Vector3 force = new Vector3(0, 130f, -100f);
		projectile.rigidbody.AddForce(force * 1.8f);
		projectile.rigidbody.AddTorque(new Vector3(0, 1, 0) * UnityEngine.Random.Range(-100f, 100f));
	}
    
	public override void Update()
	{
		if (trampoline_step == TrampolineStep.None)
		{
			return;
		}
		trampoline_animation.CrossFade("trampoline_idle");
		if (trampoline_step == TrampolineStep.Run)
		{
			// Tilt steers sideways; on Android the device's y reading, negated, stands in for x.
			Vector3 accel = InputModule.GetAccel();
			if (Application.platform == RuntimePlatform.Android)
			{
				accel.x = -accel.y;
			}
			// Inside the 0.05 dead zone the speed is multiplied by 0.98 * deltaTime, about 0.016
			// at 60 fps, so sideways motion all but stops in one frame.
			if (Mathf.Abs(accel.x) < 0.05f)
			{
				trampoline_speed.x = trampoline_speed.x * (0.98f * Time.deltaTime);
			}
			else if (accel.x < 0)
			{
				trampoline_speed.x = trampoline_speed.x + 4 * Time.deltaTime;
				if (trampoline_speed.x > 1.5f)
				{
					trampoline_speed.x = 1.5f;
				}
			}
			else if (accel.x > 0)
			{
				trampoline_speed.x = trampoline_speed.x + -4 * Time.deltaTime;
				if (trampoline_speed.x < -1.5f)
				{
					trampoline_speed.x = -1.5f;
				}
			}
			// Fires once when the time set by the last bounce is reached, then clears it.
			if (trampoline_next_shoot_time != 0 && !(Time.time < trampoline_next_shoot_time))
			{
				trampoline_last_shoot_time = Time.time;
				trampoline_next_shoot_time = 0;
				if (help.IsEnd())
				{
					// Difficulty rises with the carrots caught. Under 3 carrots, only carrots are
					// fired. Under 10, one shot is fired, a ball 30% of the time. Under 30, that
					// single shot comes with 70% chance and a pair otherwise. From 30 on, a pair
					// is always fired.
					if (trampoline_carrot_gain < 3)
					{
						ShootBall(EtcModule.IntRandom(0, 2), 1);
					}
					else if (trampoline_carrot_gain < 10)
					{
						int kind = 1;
						if (UnityEngine.Random.Range(0, 1f) < 0.3f)
						{
							kind = 0;
						}
						ShootBall(EtcModule.IntRandom(0, 2), kind);
					}
					else if (trampoline_carrot_gain < 30 && UnityEngine.Random.Range(0, 1f) < 0.7f)
					{
						int kind = 1;
						if (UnityEngine.Random.Range(0, 1f) < 0.3f)
						{
							kind = 0;
						}
						ShootBall(EtcModule.IntRandom(0, 2), kind);
					}
					else
					{
						int lanes = EtcModule.IntRandom(0, 2);
						int first_kind = EtcModule.IntRandom(0, 1);
						// A pair always holds one carrot and one ball in two different lanes: 0
						// and 1, 1 and 2, or 0 and 2, where 2 is the centre.
						int second_kind = (first_kind != 0) ? 0 : 1;
						switch (lanes)
						{
						case 0:
							ShootBall(0, first_kind);
							ShootBall(1, second_kind);
							break;
						case 1:
							ShootBall(1, first_kind);
							ShootBall(2, second_kind);
							break;
						case 2:
							ShootBall(0, first_kind);
							ShootBall(2, second_kind);
							break;
						}
					}
				}
			}
		}
		if (trampoline_step == TrampolineStep.Release)
		{
			// Release moves y by speed, while x glides toward start_pos at 0.5 / distance per
			// second, faster when close: 0.4 units away gives 1.25 units/s. Once the gap is under
			// 0.5 * deltaTime, or the character is past start_pos, x snaps to it.
			Vector3 position = eltator_transform.position;
			position.y = eltator_transform.position.y + trampoline_speed.y * Time.deltaTime;
			eltator_transform.position = position;
			float distance_x = eltator_control.start_pos.x - eltator_transform.position.x;
			if (distance_x < 0.5f * Time.deltaTime)
			{
				position = eltator_transform.position;
				position.x = eltator_control.start_pos.x;
				eltator_transform.position = position;
			}
			else
			{
				float speed_x = 0.5f / distance_x;
				position = eltator_transform.position;
				position.x = eltator_transform.position.x + speed_x * Time.deltaTime;
				eltator_transform.position = position;
			}
		}
		else
		{
			// In Run the full velocity is applied.
			eltator_transform.position = eltator_transform.position + trampoline_speed * Time.deltaTime;
		}
		// Height 2.75 is the bounce level; in Release, reaching it ends the round.
		if (eltator_transform.position.y < 2.75f)
		{
			if (trampoline_step == TrampolineStep.Release)
			{
				// Landing puts the character at start_pos, plays the landing animation and star
				// effect, and returns control to the Normal action.
				trampoline_step = TrampolineStep.None;
				eltator_transform.position = eltator_control.start_pos;
				eltator_animation.CrossFadeQueued("ear_release_land", 0.1f, QueueMode.PlayNow);
				eltator_control.effect_star.ShowEffect(0, eltator_animation["ear_release_land"].length);
				PlayAudioOneShot(Action_Base.eltator_sound.land);
				eltator_control.SetCurAction(ActionType.Normal);
				eltator_control.SetMainAniType(MainAniType.Normal, 0);
				return;
			}
			// The character bounces only while falling, so a frame still below 2.75 but already
			// rising does not bounce again. With y speed 3 and gravity 4.9, it peaks about 0.92
			// above the bounce level after 0.61 s and is back after about 1.22 s.
			if (!(trampoline_speed.y > 0))
			{
				trampoline_last_bounce_time = Time.time;
				trampoline_next_shoot_time = Time.time + 0.2f;
				trampoline_speed.y = 3;
				trampoline_animation.CrossFadeQueued("trampoline_bounce", 0, QueueMode.PlayNow);
				PlayAudioOneShot(Action_Base.eltator_sound.trampoline_bounce);
				string text = "trampoline_jumpup";
				// Random.Range with ints excludes the maximum, so each of the four jump-up clips
				// has an equal chance.
				int jump_index = UnityEngine.Random.Range(0, 4);
				if (jump_index < 1)
				{
					text = "trampoline_jumpup";
				}
				else if (jump_index >= 1 && jump_index < 2)
				{
					text = "trampoline_jumpup_02";
				}
				else if (jump_index >= 2 && jump_index < 3)
				{
					text = "trampoline_jumpup_03";
				}
				else if (jump_index >= 3 && jump_index < 4)
				{
					text = "trampoline_jumpup_04";
				}
				eltator_animation.CrossFadeQueued(text, 0.15f, QueueMode.PlayNow);
			}
		}
		// Walls at -10.3 and -11.1 clamp x and reflect the sideways speed at half strength, so 1.2
		// becomes -0.6.
		if (eltator_transform.position.x > -10.3f && trampoline_speed.x > 0)
		{
			Vector3 position = eltator_transform.position;
			position.x = -10.3f;
			eltator_transform.position = position;
			trampoline_speed.x = -trampoline_speed.x * 0.5f;
		}
		if (eltator_transform.position.x < -11.1f && trampoline_speed.x < 0)
		{
			Vector3 position = eltator_transform.position;
			position.x = -11.1f;
			eltator_transform.position = position;
			trampoline_speed.x = -trampoline_speed.x * 0.5f;
		}
		// Gravity is applied after the move, so a bounce's speed of 3 is used unreduced for one
		// frame.
		trampoline_speed.y = trampoline_speed.y + -4.9f * Time.deltaTime;
	}
}
