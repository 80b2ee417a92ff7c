/*
 * Carrot-eating action. When the character is idle, TryAction spends one carrot and switches the
 * controller to Carrot. Start plays the eating clip and schedules the chewing sounds. Update
 * counts down the clip length, then returns to Normal and raises the hunger gauge.
 */
using UnityEngine;

public class Action_Carrot : Action_Base 
{
	public float remain_time;

	public Action_Carrot()
	{
		// Layer 1 lets the eating clip override the lower-layer animation while it plays.
		eltator_animation["object_carrot_01"].layer = 1;
		
		eltator_control.object_carrot.renderer.enabled = false;
	}
	
	public override void TryAction() 
	{
		if(EltatorControl.GetInstance().GetCurAction() != (int)ActionType.Normal) return;
		// The state check runs first so no carrot is spent while another action is running. If
		// DecreaseCarrot fails, the action does not start.
		if(!EltatorControl.GetInstance().DecreaseCarrot(1)) return;
		
		EltatorControl.GetInstance().SetCurAction(ActionType.Carrot);
	}
	
	public override void Start() 
	{
		eltator_animation.CrossFadeQueued("object_carrot_01",0.1f,QueueMode.PlayNow);
		EltatorControl.GetInstance().object_carrot.animation.Play();
		eltator_control.MoveEmotion(1);
		remain_time = eltator_animation["object_carrot_01"].length;
		
		// Delays are frame counts at 60 per second, e.g. 50/60 is about 0.83 s. Five chews are
		// followed by a swallow at 152/60, about 2.53 s.
		PlayAudioOneShotDelayed(eltator_sound.carrot_eat, 50.0f/60.0f*1.0f);
		PlayAudioOneShotDelayed(eltator_sound.carrot_eat, 60.0f/60.0f*1.0f);
		PlayAudioOneShotDelayed(eltator_sound.carrot_eat, 72.0f/60.0f*1.0f);
		PlayAudioOneShotDelayed(eltator_sound.carrot_eat, 84.0f/60.0f*1.0f);
		PlayAudioOneShotDelayed(eltator_sound.carrot_eat, 96.0f/60.0f*1.0f);
		
		PlayAudioOneShotDelayed(eltator_sound.eltator_carrot_swallow,152.0f/60.0f*1.0f);
		
		// Locks voice recording for the whole action. Stop unlocks it.
		VoiceMan.LockRecord(0);
	}
	
	public override void Stop() 
	{
		VoiceMan.UnlockRecord();
	}
		
	public override void Update() 
	{
		remain_time -= Time.deltaTime;		
		if(remain_time > 0)
			return;
			
		eltator_control.SetCurAction(ActionType.Normal);
		eltator_control.IncreaseHungerGauge(1.0f);
	}
}
