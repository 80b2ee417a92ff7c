/*
 * Runs the ear-grab interaction as a step machine held in ear_hold_step. Start begins a grab at
 * the depth under the first touch. Touch moves past a short delay switch to Hold and drag an ear
 * control transform while the rigidbody is left non-kinematic. Releasing either sends the body
 * back to its start pose or, on a wide sideways drag, throws the ear control away, crashes, and
 * plays an appear clip before returning. Update must run each frame: it polls input first, then
 * advances whichever release or throw step is current, and every path ends by setting the Normal
 * action.
 */
using UnityEngine;
using System;
using Boo.Lang;

[System.Serializable]
public class Action_EarHold : Action_Base {
	/// <summary>
	/// Depth used for every screen-to-world conversion in this grab. It is set once in Start, from
	/// the hit depth under the first touch plus a fixed offset, so all drag deltas lie on one
	/// plane.
	/// </summary>
	private float ear_hold_hitdepth = 0f;

	// release ear
	private float ear_release_speed;
	private Quaternion ear_release_rotate_start;
	private float ear_release_rotate_time;
	private Vector3 ear_release_start_pos;
	private bool ear_release_land;

	// throw ear
	private EarHoldStep ear_hold_step = EarHoldStep.None;
	private Transform ear_control_transform;
	private Vector3 ear_start_pos;
	private ThrowDir throw_dir;
	private Vector3 throw_speed;
	private float throw_start_time;
	private float throw_start_drop_time;
	private float throw_end_apear_time;
	private float throw_move_to_start_time;

	/// <summary>
	/// Lift clip playback time seen on the previous frame, which Update compares against to detect
	/// crossed sound cues. Both trackers are reset to zero whenever a lift variant is chosen.
	/// </summary>
	private float earlift_ani_last_time = 0;
	private float earlift_ani_index = 0;
	private float earlift_foot_ani_last_time = 0;

	/// <summary>
	/// Previous touch sample. Start seeds it and ProcessTouchMove advances it on every move, so
	/// drag deltas and the release direction are measured from it.
	/// </summary>
	private TouchData touch_last;

	/// <summary>
	/// The land and appear clips sit on layer 1, above the layer -1 grab clips, so crossfading them
	/// in Update plays over the others. The ear control position cached here is the rest position
	/// restored after each release.
	/// </summary>
	public Action_EarHold() {
		this.eltator_animation["ear_hold"].layer = -1;
		this.eltator_animation["ear_hold"].wrapMode = WrapMode.Once;

		this.eltator_animation["ear_hold_idle"].layer = -1;
		this.eltator_animation["ear_lift_idle"].layer = -1;
		this.eltator_animation["ear_lift_idle_02"].layer = -1;
		this.eltator_animation["ear_release_idle"].layer = -1;
		this.eltator_animation["ear_release_land"].layer = 1;

		this.eltator_animation["ear_hear"].layer = -1;
		this.eltator_animation["apear_right_01"].layer = 1;
		this.eltator_animation["apear_right_02"].layer = 1;
		this.eltator_animation["apear_left_01"].layer = 1;
		this.eltator_animation["apear_left_02"].layer = 1;

		this.ear_hold_step = EarHoldStep.None;
		this.ear_start_pos = this.eltator_control.ear_control.transform.position;
		this.ear_control_transform = this.eltator_control.ear_control.transform;
	}

	public override void TryAction() {
	}

	public override void Stop() {
		VoiceMan.UnlockRecord ();
	}

	public override void Start() {
		// Recording stays locked for the whole action and is unlocked only in Stop, so the two
		// calls must stay paired.
		VoiceMan.LockRecord (0);
		this.ear_hold_hitdepth = InputModule.HitDepth(InputModule.touch_start.pos) + 0.8771815f;
		// A grab starts in GrabStart and becomes a drag only when ProcessTouchMove sees the touch
		// held on the ear for more than 0.2 seconds.
		this.ear_hold_step = EarHoldStep.GrabStart;
		this.eltator_animation.Play("ear_hold");
		this.eltator_control.SetMainAniType(MainAniType.EarHold, 0);

		this.PlayAudioOneShot(Action_Base.eltator_sound.eltator_ear_hold[EtcModule.IntRandom(0, 1)]);

		this.touch_last = InputModule.touch_start;
	}

	public virtual void ProcessInput() {
		// A touch-up takes priority, so a frame reporting both an end and a move handles only the
		// release.
		if (InputModule.TouchUp()) {
			this.ProcessTouchUp();
		} else if (InputModule.TouchMove()) {
			this.ProcessTouchMove();
		}
	}

	public virtual void ProcessTouchUp() {
		Vector3 throw_dir_vec = default(Vector3);
		TouchData touch_end = InputModule.touch_end;
		UnityScript.Lang.Array touch_last_array = InputModule.touch_last_array;
		if (this.ear_hold_step != EarHoldStep.None) {
			// Released before the hold delay elapsed, so the body never moved and the grab is
			// simply cancelled.
			if (this.ear_hold_step == EarHoldStep.GrabStart) {
				this.ear_hold_step = EarHoldStep.None;
				this.eltator_control.SetMainAniType(MainAniType.Normal, 0);
				this.eltator_control.SetCurAction(ActionType.Normal);
			} else {
				bool throw_success = false;
				// Direction estimation needs a hold and at least two recorded samples; otherwise
				// the code falls through to the plain release below.
				if(touch_last_array.Count >= 2 && this.ear_hold_step == EarHoldStep.Hold){
					throw_dir_vec = Vector3.zero;
					Vector3 touch_diff = touch_end.pos - this.touch_last.pos;
					touch_diff.Normalize();
					TouchData chain_start = touch_end;
					{
						// Walks samples from newest to oldest and chains only those lying along
						// the final move direction touch_diff. A sample pointing the other way is
						// skipped, but the walk goes on; it stops at the first sample more than 2
						// seconds older than the release.
						int index = (touch_last_array.Count - 1);
						for (; index >= 0; index--) {
							TouchData touch_node = (TouchData)touch_last_array[index];
							if(touch_end.time - touch_node.time > 2) break;
							
							Vector3 sub_vec = chain_start.pos - touch_node.pos;
							sub_vec.Normalize();
							float dot = touch_diff.x * sub_vec.x + touch_diff.y * sub_vec.y;
							if(dot < 0) continue;
							throw_dir_vec += (chain_start.pos - touch_node.pos);
							chain_start = touch_node;
						}
					}

					// Angle of the summed drag in degrees, from -180 to 180; a drag straight along
					// +x gives 0.
					float throw_dir_angle = Mathf.Atan2(throw_dir_vec.y / throw_dir_vec.magnitude, throw_dir_vec.x / throw_dir_vec.magnitude) * Mathf.Rad2Deg;
					
					float hitdepth = this.ear_hold_hitdepth;
					// chain_start is now the oldest sample accepted into the chain. The throw speed
					// is the world-space travel from that sample to the release point.
					Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(chain_start.pos.x, chain_start.pos.y, hitdepth));
					Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(touch_end.pos.x, touch_end.pos.y, hitdepth));
										
					// World distance covered by the accepted chain. A zero length leaves the grab
					// to the plain release.
					this.throw_speed = pos2 - pos1;
					if(this.throw_speed.magnitude > 0){
						// These vectors run from the points (0, Screen.height) and (Screen.width,
						// Screen.height) to the chain start. Their angles bound a wedge, and a
						// drag angle inside it counts as a landing release at fixed speed 4 rather
						// than a throw.
						Vector3 vec_left_bottom = chain_start.pos - new Vector3(0, Screen.height, 0);
						Vector3 vec_right_bottom = chain_start.pos - new Vector3(Screen.width, Screen.height, 0);
						
						float angle_left_bottom = Mathf.Rad2Deg * Mathf.Atan2(vec_left_bottom.y / vec_left_bottom.magnitude, vec_left_bottom.x / vec_left_bottom.magnitude);
						float angle_right_bottom = Mathf.Rad2Deg * Mathf.Atan2(vec_right_bottom.y / vec_right_bottom.magnitude, vec_right_bottom.x / vec_right_bottom.magnitude);
						
						string throw_log = "diff(" + throw_dir_vec.x + "," + throw_dir_vec.y + ") " +
										"Anagle(" + throw_dir_angle + ") " + 
										"Range(" + angle_left_bottom + "," + angle_right_bottom + ")";
						Debug.Log(throw_log);
						if(throw_dir_angle >= angle_right_bottom && throw_dir_angle <= angle_left_bottom) {
							throw_success = true;

							this.ear_release_land = true;
							this.ear_release_speed = 4;
						} else if(throw_dir_vec.x < -Screen.width / 17) {
							this.throw_dir = ThrowDir.Left;
							this.throw_start_time = Time.time;
							// Rescales the velocity to length 4 per second, keeping only its
							// direction. Over the 0.5 second flight in Update, this moves the ear
							// control 2 units.
							this.throw_speed *= 4 / this.throw_speed.magnitude;
							this.ear_hold_step = EarHoldStep.ReleaseThrow;
							this.PlayAudioOneShot(Action_Base.eltator_sound.ear_hold_throw);

							EtcModule.LogAnalyticsEvent("EarHold_Throw", string.Empty);
						} else if(throw_dir_vec.x > Screen.width / 17) {
							this.throw_dir = ThrowDir.Right;
							this.throw_start_time = Time.time;
							this.throw_speed *= 4 / this.throw_speed.magnitude;
							this.ear_hold_step = EarHoldStep.ReleaseThrow;
							this.PlayAudioOneShot(Action_Base.eltator_sound.ear_hold_throw);

							EtcModule.LogAnalyticsEvent("EarHold_Throw", string.Empty);
						}
					}
					
				}
				
				// Reached for the wedge landing and for any release that did not become a throw,
				// because a throw has already moved the step on.
				if (this.ear_hold_step == EarHoldStep.Hold) {
					this.ear_hold_step = EarHoldStep.Release;
					this.eltator_rigidbody.isKinematic = true;

					this.ear_control_transform.position = this.ear_start_pos;
					this.eltator_control.SetMainAniType(MainAniType.EarHoldRelease, 0);

					this.PlayAudioOneShot(Action_Base.eltator_sound.eltator_fall);

					if(!throw_success) {
						// Without the wedge case, the body lands only if it is more than 0.2 above
						// its start. Speed is four times the distance, so the return takes about
						// 0.25 seconds at any distance: 1 unit away gives speed 4.
						throw_dir_vec = this.eltator_transform.position - this.eltator_control.start_pos;
						this.ear_release_land = (throw_dir_vec.y > 0.2f);
						this.ear_release_speed = throw_dir_vec.magnitude * 4;
					}
					
					this.ear_release_start_pos = this.eltator_transform.position;
					this.ear_release_rotate_start = this.eltator_transform.rotation;
					this.ear_release_rotate_time = 0;
				}
			}
			
		}
	}

	public virtual void ProcessTouchMove() {
		TouchData touch_start = InputModule.touch_start;
		TouchData touch_move = InputModule.touch_move;
		Vector3 from_pos = default(Vector3);

		// Only a touch that began on the ear collider can start a hold, and only after more than
		// 0.2 seconds.
		if (touch_start.collider == this.eltator_control.ear_collider && this.ear_hold_step == EarHoldStep.GrabStart) {
			if(Time.time - touch_start.time > 0.2f) {
				this.ear_hold_step = EarHoldStep.Hold;
				Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomOut);
				this.eltator_control.SetMainAniType(MainAniType.EarHoldIdle, UnityEngine.Random.Range(0, 1f));
			}
		}

		if (this.ear_hold_step == EarHoldStep.Hold) {
			// The rigidbody is non-kinematic while dragging; this code moves only the ear control
			// transform.
			this.eltator_rigidbody.isKinematic = false;

			{
				// Both touches are projected at the same depth, so their difference is this
				// frame's world-space drag.
				float hitdepth = this.ear_hold_hitdepth;
				Vector3 pos1 = Camera.main.ScreenToWorldPoint(new Vector3(this.touch_last.pos.x, this.touch_last.pos.y, hitdepth));
				Vector3 pos2 = Camera.main.ScreenToWorldPoint(new Vector3(touch_move.pos.x, touch_move.pos.y, hitdepth));
					
				from_pos = pos2 - pos1;
			}

			// Only the x and y of the ear control change; its depth is kept.
			Vector3 ear_pos = this.ear_control_transform.position;
			ear_pos.x = this.ear_control_transform.position.x + from_pos.x;
			this.ear_control_transform.position = ear_pos;
			ear_pos = this.ear_control_transform.position;
			ear_pos.y = this.ear_control_transform.position.y + from_pos.y;
			this.ear_control_transform.position = ear_pos;

			// The first real movement out of the idle pose picks a lift variant with a random
			// index. Indexes of 0.5 or more also play an ear-up sound and are the ones Update
			// times sounds for.
			if (this.eltator_control.GetMainAniType() == MainAniType.EarHoldIdle && from_pos.magnitude > 0.001f) {
				float ani_index = UnityEngine.Random.Range(0, 1f);
				if (ani_index >= 0.5f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.eltator_ear_up[EtcModule.IntRandom(0, 2)]);
				}
				this.eltator_control.SetMainAniType(MainAniType.EarLiftIdle, ani_index);

				this.earlift_foot_ani_last_time = 0;
				this.earlift_ani_last_time = 0;
				this.earlift_ani_index = ani_index;
			}
		}
		
		// Advanced even outside Hold, so the first Hold delta starts from the latest sample.
		this.touch_last = InputModule.touch_move;
	}

	public override void Update() {
		this.ProcessInput();

		if (this.ear_hold_step == EarHoldStep.Hold && this.eltator_control.GetMainAniType() == MainAniType.EarLiftIdle) {
			if (this.earlift_ani_index >= 0.5f) {
				// Position within the current loop of the lift clip. Each cue plays when the
				// previous frame was before its time and this frame is at or past it. The times
				// are in twelfths, so 1.6 / 12 is about 0.133 seconds.
				float delta_time = (this.eltator_animation["ear_lift_idle"].time) % this.eltator_animation["ear_lift_idle"].length;
				// The else-if chains allow at most one hand sound and one foot sound per frame.
				if (delta_time >= 1.6f / 12.0f && this.earlift_ani_last_time < 1.6f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.hand_swing);
				} else if (delta_time >= 4.0f / 12.0f && this.earlift_ani_last_time < 4.0f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.hand_swing);
				} else if (delta_time >= 6.0f / 12.0f && this.earlift_ani_last_time < 6.0f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.hand_swing);
				} else if (delta_time >= 0.7f && this.earlift_ani_last_time < 0.7f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.hand_swing);
				}

				if (delta_time >= 2.0f / 12.0f && this.earlift_foot_ani_last_time < 2.0f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.foot_swing);
				} else if (delta_time >= 4.4f / 12.0f && this.earlift_foot_ani_last_time < 4.4f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.foot_swing);
				} else if (delta_time >= 6.8f / 12.0f && this.earlift_foot_ani_last_time < 6.8f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.foot_swing);
				} else if (delta_time >= 9.2f / 12.0f && this.earlift_foot_ani_last_time < 9.2f / 12.0f) {
					this.PlayAudioOneShot(Action_Base.eltator_sound.foot_swing);
				}

				this.earlift_foot_ani_last_time = delta_time;
				this.earlift_ani_last_time = delta_time;
			}
		}

		if (this.ear_hold_step == EarHoldStep.Release) {
			Vector3 move_vec = this.eltator_control.start_pos - this.eltator_transform.position;
			
			// When the remaining distance fits in one frame's step, the body snaps to the exact
			// start pose instead of overshooting.
			if (move_vec.magnitude <= this.ear_release_speed * Time.deltaTime) {
				this.ear_hold_step = EarHoldStep.None;
				this.eltator_control.SetMainAniType(MainAniType.Normal, 0);
				move_vec = this.ear_release_start_pos - this.eltator_control.start_pos;
				this.eltator_transform.position = this.eltator_control.start_pos;
				this.eltator_transform.rotation = this.eltator_control.start_rot;
				if (this.ear_release_land) {
					// A landing plays its clip, lowers emotion by 1 and delays the zoom-in by the
					// clip length. A soft return lowers emotion by 0.1 and zooms in at once.
					this.eltator_animation.CrossFadeQueued("ear_release_land", 0.05f, QueueMode.PlayNow);
					this.eltator_control.MoveEmotion(-1);
					this.PlayAudioOneShot(Action_Base.eltator_sound.land);
					Camera_Effect.GetInstance().SetNextCameraMode(CameraMode.ZoomIn, this.eltator_animation["ear_release_land"].length);
				} else {
					this.eltator_control.MoveEmotion(-0.1f);
					Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomIn);
				}
				
				this.ear_release_land = false;
				this.eltator_control.SetCurAction(ActionType.Normal);
			} else {
				move_vec *= this.ear_release_speed * Time.deltaTime / move_vec.magnitude;
				
				// The rotation blend advances four units per second and is clamped at 1, so the
				// rotation is restored after 0.25 seconds.
				this.ear_release_rotate_time += Time.deltaTime * 4;
				if (this.ear_release_rotate_time > 1) this.ear_release_rotate_time = 1;
				
				this.eltator_transform.position = this.eltator_transform.position + move_vec;
				this.eltator_transform.rotation = Quaternion.Lerp(this.ear_release_rotate_start, this.eltator_control.start_rot, this.ear_release_rotate_time);
				this.eltator_control.SetMainAniType(MainAniType.EarHoldRelease, 0);
			}
		}

		if (this.ear_hold_step == EarHoldStep.ReleaseThrow) {
			// The ear control keeps moving at throw_speed while the rigidbody stays non-kinematic.
			this.ear_control_transform.position = this.ear_control_transform.position + this.throw_speed * Time.deltaTime;
			this.eltator_control.SetMainAniType(MainAniType.EarHoldRelease, 0);

			// After 0.5 seconds of flight: shake, crash sound and the crash effect on the throw
			// side, then the rigidbody is made kinematic.
			if (Time.time - this.throw_start_time > 0.5f) {
				this.ear_hold_step = EarHoldStep.ReleaseCrash;
				this.throw_start_drop_time = Time.time;
				Camera_Effect.GetInstance().StartShake(new Vector3(0, 0.02f, 0));
				this.PlayAudioOneShot(Action_Base.eltator_sound.crash);
				if (this.throw_dir == ThrowDir.Left) {
					this.eltator_control.effect_crash_left.ShowEffect(0, 2);
				} else {
					this.eltator_control.effect_crash_right.ShowEffect(0, 2);
				}

				this.eltator_rigidbody.isKinematic = true;
			}
		} else if (this.ear_hold_step == EarHoldStep.ReleaseCrash) {
			// Measured from the throw start, so this pause lasts 1.5 seconds after the crash.
			if (Time.time - this.throw_start_time > 2) {
				this.ear_hold_step = EarHoldStep.ThrowDrop;
				this.throw_start_drop_time = Time.time;
			}
		} else if (this.ear_hold_step == EarHoldStep.ThrowDrop) {
			this.eltator_control.SetMainAniType(MainAniType.EarHoldRelease, 0);

			// After a 0.2 second drop, one of two appear clips per side is chosen at random. Only
			// the 01 variants schedule a land sound partway in.
			if (Time.time - this.throw_start_drop_time > 0.2f) {
				this.ear_hold_step = EarHoldStep.Apear;
				string animation_name = null;
				if (this.throw_dir == ThrowDir.Left) {
					if (UnityEngine.Random.Range(0, 1f) < 0.5f) {
						animation_name = "apear_left_01";
						this.PlayAudioOneShotDelayed(Action_Base.eltator_sound.land, 0.43333333f);
					} else {
						animation_name = "apear_left_02";
					}
				} else {
					if (UnityEngine.Random.Range(0, 1f) < 0.5f) {
						animation_name = "apear_right_01";
						this.PlayAudioOneShotDelayed(Action_Base.eltator_sound.land, 0.43333333f);
					} else {
						animation_name = "apear_right_02";
					}
				}
				this.eltator_animation.CrossFadeQueued(animation_name, 0.0f, QueueMode.PlayNow);
				// The step ends after the full appear clip, and the body is put back at its start
				// pose from 0.1 seconds in.
				this.throw_end_apear_time = Time.time + this.eltator_animation[animation_name].length;
				this.throw_move_to_start_time = Time.time + 0.1f;

				this.ear_control_transform.position = this.ear_start_pos;
				Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomIn);
				this.eltator_control.SetMainAniType(MainAniType.Normal, 0);
			}

		} else if (this.ear_hold_step == EarHoldStep.Apear) {
			// Reapplied every frame from then on, which keeps the body at its start pose during
			// the clip.
			if (Time.time >= this.throw_move_to_start_time) {
				this.eltator_transform.position = this.eltator_control.start_pos;
				this.eltator_transform.rotation = this.eltator_control.start_rot;
			}
			// Finishing the appear clip ends the action with the same emotion drop as a landing.
			if (Time.time >= this.throw_end_apear_time) {
				this.ear_hold_step = EarHoldStep.None;
				this.eltator_control.MoveEmotion(-1);
				this.eltator_control.SetCurAction(ActionType.Normal);

			}
		}
	}
}
