/*
 * Runs one randomly chosen prop gag. Start picks one of five animation clips, schedules that
 * clip's sound cues, attaches AutoShowAndHide to the props it uses and zooms the camera out.
 * Update counts down the clip's length, fires at most one camera shake for two of the variants,
 * and switches the controller back to Normal when the time runs out. Stop then restores the zoom
 * and unlocks VoiceMan. The clip length read in Start is the single duration shared by the
 * countdown and the props' components.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Action_Random : Action_Base {
	private float remain_time;
	private int ani_index;
	private AnimationState ani_state;
	private object ani_name;
	private int effect_count;
	private float elapsed_time;
	
	/// <summary>
	/// Puts the five gag clips on animation layer 1 so they take precedence over layer 0 clips
	/// while playing. It also hides every gag prop until a variant brings it in.
	/// </summary>
	public Action_Random(){
		eltator_animation["random_obj_01"].layer = 1;
		eltator_animation["random_obj_02"].layer = 1;
		eltator_animation["random_obj_03"].layer = 1;
		eltator_animation["random_obj_04"].layer = 1;
		eltator_animation["random_obj_05"].layer = 1;
		eltator_control.object_random_skateboard.renderer.enabled = false;
		eltator_control.object_random_eltator_ball_small.renderer.enabled = false;
		eltator_control.object_random_eltator_ball_small_01.renderer.enabled = false;
		eltator_control.object_random_eltator_ball_small_02.renderer.enabled = false;
		eltator_control.object_random_eltator_ball_small_03.renderer.enabled = false;
		eltator_control.object_random_eltator_ball_small_04.renderer.enabled = false;
		eltator_control.object_random_10t.renderer.enabled = false;
	}
	
	/// <summary>
	/// Enters Random only from Normal; from any other current action the request does nothing.
	/// </summary>
	public override void TryAction(){
		if(eltator_control.GetCurAction() != (int)ActionType.Normal)
			return;
		eltator_control.SetCurAction (ActionType.Random);
	}
	
	public override void Start(){
		GameObject game_object_random_obj;
		List<GameObject> object_random_obj_array = new List<GameObject>();
		
		// Unity's float Random.Range can return its maximum, so 5.0 is possible and FloorToInt
		// then gives 5. The next check clamps that to 4.
		ani_index = Mathf.FloorToInt(Random.Range(0.0f, 5.0f));
		if(ani_index > 4)
			ani_index = 4;
		// Each case sets the clip name, lists the props that clip needs and schedules its sound
		// cues at fixed offsets. Cases 1 and 4 share the skateboard prop but use different clips
		// and cues.
		switch(ani_index){
		case 0 :
			ani_name = "random_obj_01";
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small);
			
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,0.266666678f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,0.833333313f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.16666663f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.43333328f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.70000005f);
			break;
		case 1 :
			ani_name = "random_obj_02";
			object_random_obj_array.Add(eltator_control.object_random_skateboard);
			
			PlayAudioOneShot(eltator_sound.skate_roll);
			PlayAudioOneShotDelayed(eltator_sound.skate_dock,0.899999976f);
			PlayAudioOneShotDelayed(eltator_sound.ear_hold_throw,3.53333330f);
			PlayAudioOneShotDelayed(eltator_sound.land,4.0999999f);
			PlayAudioOneShotDelayed(eltator_sound.hand_swing,3.66666675f);
			PlayAudioOneShotDelayed(eltator_sound.hand_swing,3.79999995f);
			PlayAudioOneShotDelayed(eltator_sound.foot_swing,3.66666675f);
			PlayAudioOneShotDelayed(eltator_sound.foot_swing,3.83333325f);
			PlayAudioOneShotDelayed(eltator_sound.skate_slide,1.83333337f);
			PlayAudioOneShotDelayed(eltator_sound.skate_swing,2.6333334f);
			PlayAudioOneShotDelayed(eltator_sound.skate_swing,2.86666656f);
			PlayAudioOneShotDelayed(eltator_sound.skate_swing,3.0f);
			PlayAudioOneShotDelayed(eltator_sound.skate_swing,3.13333344f);
			PlayAudioOneShotDelayed(eltator_sound.skate_swing,3.26666665f);
			PlayAudioOneShotDelayed(eltator_sound.eltator_suprise,2.66666675f);
			break;
		case 2 :
			ani_name= "random_obj_03";
			object_random_obj_array.Add(eltator_control.object_random_10t);
			
			PlayAudioOneShot(eltator_sound.a10t_fall);
			PlayAudioOneShotDelayed(eltator_sound.a10t_land,2.03333330f);
			PlayAudioOneShotDelayed(eltator_sound.a10t_move,4.43333340f);
			PlayAudioOneShotDelayed(eltator_sound.a10t_move,5.0f);
			PlayAudioOneShotDelayed(eltator_sound.eltator_suprise,1.0f);
			break;
		case 3 :
			ani_name = "random_obj_04";
			// Variant 3 uses all five small balls, while variant 0 uses only the first.
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small);
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small_01);
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small_02);
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small_03);
			object_random_obj_array.Add(eltator_control.object_random_eltator_ball_small_04);
			
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,0.266666678f);
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,0.6f);
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,0.833333313f);
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,1.06666672f);
			PlayAudioOneShotDelayed(eltator_sound.ball_hit,2.79999995f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,0.833333313f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.16666663f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.16666663f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.39999998f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.43333328f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.5f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.63333333f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.73333335f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.76666665f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,1.96666670f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,2.0f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,2.03333330f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,2.23333335f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,2.26666665f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,2.5f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,3.36666656f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,3.70000005f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,3.96666670f);
			PlayAudioOneShotDelayed(eltator_sound.ball_land,4.233333f);
			break;
		case 4 :
			ani_name = "random_obj_05";
			object_random_obj_array.Add(eltator_control.object_random_skateboard);
			
			PlayAudioOneShot(eltator_sound.skate_roll);
			PlayAudioOneShotDelayed(eltator_sound.skate_dock,0.899999976f);
			PlayAudioOneShotDelayed(eltator_sound.skate_olly,2.5f);
			PlayAudioOneShotDelayed(eltator_sound.skate_land,2.86666656f);
			PlayAudioOneShotDelayed(eltator_sound.skate_roll,4.03333330f);
			PlayAudioOneShotDelayed(eltator_sound.skate_slide,1.83333337f);
			break;
		}
		{
			// ani_name is held as object, so it is cast back to string for the lookup. PlayNow
			// starts the clip at once with a 0.1 s cross-fade instead of waiting behind queued
			// clips.
			ani_state = eltator_animation[(string)ani_name];
			eltator_animation.CrossFadeQueued(System.Convert.ToString(ani_name),0.1f,QueueMode.PlayNow);
			remain_time = eltator_animation[(string)ani_name].length;
		}
		// Each listed prop gets a new AutoShowAndHide component and is given the same duration as
		// the clip.
		for(int i = 0 ; i < object_random_obj_array.Count ; i++){
			game_object_random_obj = object_random_obj_array[i];
			AutoShowAndHide auto_show_and_hide = (AutoShowAndHide)game_object_random_obj.AddComponent("AutoShowAndHide");
			auto_show_and_hide.SetRemainTime(remain_time);
		}
		
		VoiceMan.LockRecord(0.0f);
		// Variant 2, which uses object_random_10t, gets ZoomOut2; every other variant gets
		// ZoomOut.
		if(ani_index == 2)
			Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomOut2);
		else
			Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomOut);
		
		// Resetting these on every Start lets the shake fire again in each run.
		effect_count = 0;
		elapsed_time = 0;
	}
	
	/// <summary>
	/// Undoes Start's camera mode and the VoiceMan lock.
	/// </summary>
	public override void Stop(){
		Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomIn);
		VoiceMan.UnlockRecord();
	}
	
	public override void Update(){
		// Both timers use the same frame delta. elapsed_time counts up for shake timing, and
		// remain_time counts down to the end of the action.
		elapsed_time += Time.deltaTime;
		remain_time -= Time.deltaTime;
		if(remain_time <= 0){
			eltator_control.SetCurAction (ActionType.Normal);
		}else{
			// effect_count acts as a fired flag, so each shake happens once per run. Variant 2
			// shakes at 2.0 s, just before its a10t_land cue at 2.033 s, and variant 1 shakes at
			// 4.1 s, the same time as its land cue. Because the checks sit in the else branch, a
			// clip shorter than the trigger time never shakes.
			if(ani_index == 2){
				if(effect_count == 0 && elapsed_time >= 2.0f){
					effect_count = 1;
					// Passes a vertical-only vector (0, 0.05, 0); variant 1 passes 0.02 instead.
					Camera_Effect.GetInstance().StartShake(new Vector3(0, 50*0.001f, 0));
				}
			}else if(ani_index == 1){
				if(effect_count == 0 && elapsed_time >= 4.1f){
					effect_count = 1;
					Camera_Effect.GetInstance().StartShake(new Vector3(0, 20*0.001f, 0));
				}
			}
		}
	}
}
