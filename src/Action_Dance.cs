/*
 * Dance action. Start picks normal or zombie mode, starts the background music off Android, and
 * schedules the first move. Update crossfades the looping dance every frame. In normal mode it
 * also fires sequences of one-shot move clips with hand-swing and trampoline sounds. Calling
 * TryAction again while dancing goes back to Normal. Stop then resets the animation type, music,
 * voice lock and pose.
 */
using UnityEngine;


public class Action_Dance : Action_Base 
{
	DanceStep dance_step;
	float dance_next_ani_time;
	int dance_index;
	int dance_next_count;
	
	string dance_ani_name;
	float dance_ani_end_time;
	
	bool is_zombie_skin;
	
	public Action_Dance()
	{
		dance_step = DanceStep.None;

        // Layer -1 keeps the loops beneath the layer-1 move clips, so the moves play over the loop
        // that Update crossfades each frame.
        eltator_animation["dance_01"].layer = -1;
        eltator_animation["zombie_dance"].layer = -1;
		
		eltator_animation["dance_02"].layer = 1;
		eltator_animation["dance_03"].layer = 1;		
		eltator_animation["dance_04"].layer = 1;
	}
	
	
	public override void TryAction()
	{
		if(EltatorControl.GetInstance().GetCurAction() != (int)ActionType.Normal && EltatorControl.GetInstance().GetCurAction() != (int)ActionType.Hungry && EltatorControl.GetInstance().GetCurAction() != (int)ActionType.Dance) return;
		
		// This toggle is what ends a dance: calling it during a dance sets Normal, and otherwise
		// it sets Dance.
		if(dance_step!=DanceStep.None) EltatorControl.GetInstance().SetCurAction(ActionType.Normal); else EltatorControl.GetInstance().SetCurAction(ActionType.Dance);
	}
	
	
	public override void Stop()
	{
		Debug.Log("stop dance");
		dance_step = DanceStep.None;
		
		// Start returns before playing music on Android, so there is nothing to stop there.
		if(Application.platform == RuntimePlatform.Android)
		{
		
		}
		else
		{
			EltatorControl.GetInstance().audio.Stop();
		}
		
		EltatorControl.GetInstance().SetMainAniType(MainAniType.Normal, 0);
		VoiceMan.UnlockRecord();

        // Puts the character back at the stored start position and rotation.
        eltator_transform.position = EltatorControl.GetInstance().start_pos;
		eltator_transform.rotation = EltatorControl.GetInstance().start_rot;
	}
	
	public override void Start()
	{
		Debug.Log("start dance");
		dance_step = DanceStep.Dance;
		
		EltatorControl.GetInstance().SetMainAniType(MainAniType.Dance, 0);
		
		// Random.Range with int arguments returns 1 or 2, so the first move comes after one or two
		// loop lengths.
		dance_next_ani_time = Time.time + eltator_animation["dance_01"].length * Mathf.FloorToInt(Random.Range(1,3));
		dance_index = 0;
		dance_next_count  = 0;
		
		dance_next_count = EtcModule.IntRandom(1,3);
		
		eltator_animation.Stop();
		
		VoiceMan.LockRecord(0);
		
		is_zombie_skin = false;
		
		if(UserData.IsEquipedCostumeItem("skin_zombie"))
		{
			// With the zombie skin equipped, a coin flip picks zombie mode. That mode plays only
			// the zombie loop and its music, with no moves.
			if(Random.Range(0,1.0f) <= 0.5f) is_zombie_skin = true;
		}
		
		if(Application.platform == RuntimePlatform.Android)
			return;

		if(is_zombie_skin)
			EltatorControl.GetInstance().audio.clip = eltator_sound.dance_bgm_zombie.clip;
		else
			EltatorControl.GetInstance().audio.clip = eltator_sound.dance_bgm.clip;
		
		EltatorControl.GetInstance().audio.Play();
	}
	
	public override void Update()
	{
		if(dance_step == DanceStep.None) return;
		
		string loop_ani_name = "dance_01";
		if(is_zombie_skin) loop_ani_name = "zombie_dance";
		
		// Zombie mode never enters this branch, so its dance is the loop alone.
		if(!is_zombie_skin && Time.time >= dance_next_ani_time)
		{
			if(dance_index == 0)
			{
				// A clip is picked only at the start of a sequence, and later steps replay it. A
				// pick of 0 gives dance_02, 2 gives dance_03, and any other value gives dance_04.
				int pick = EtcModule.IntRandom(0,2);
				if(pick==0) dance_ani_name = "dance_02";
				else if(pick==2) dance_ani_name = "dance_03";
				else dance_ani_name = "dance_04";
			}
			
			eltator_animation.CrossFadeQueued(dance_ani_name,0.1f,QueueMode.PlayNow);
			
			PlayAudioOneShot(eltator_sound.hand_swing);
			PlayAudioOneShotDelayed(eltator_sound.hand_swing,34.0f/60.0f*1.0f);
			PlayAudioOneShot(eltator_sound.eltator_trampolin[EtcModule.IntRandom(0,2)]);
			
			// While steps remain, the next move starts at 90% of the clip length, so the moves
			// chain with a slight overlap.
			if(dance_index < dance_next_count)
			{
				dance_next_ani_time = Time.time + eltator_animation[dance_ani_name].length * 0.9f;
				dance_index += 1;
			
				dance_ani_end_time = Time.time + eltator_animation[dance_ani_name].length * 0.9f;
			}
			else
			{
				dance_next_ani_time = Time.time + eltator_animation["dance_01"].length * Mathf.FloorToInt(Random.Range(1,3));
				// Adds the time left in the current loop cycle, minus 0.01 s, so the move starts
				// near a loop boundary. Example: length 2 s and time 4.5 s give 2 − 0.5 − 0.01 =
				// 1.49 s extra.
				dance_next_ani_time += eltator_animation["dance_01"].length - (eltator_animation["dance_01"].time%eltator_animation["dance_01"].length) - 0.01f;
				
				dance_index = 0;
				dance_next_count = EtcModule.IntRandom(1,2);
				
				dance_ani_end_time = Time.time + eltator_animation[dance_ani_name].length * 0.9f;
			}
		}
		
		// Runs every frame. The layer-1 moves override this base loop while they play.
		eltator_animation.CrossFade(loop_ani_name);
	}
}
