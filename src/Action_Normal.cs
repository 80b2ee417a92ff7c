/*
 * Runs the character's default interactive state. Each frame, Update either counts down an input
 * lock or reads touches (ProcessInput), plays idle clips (ProcessIdle) and decays emotion
 * (ProcessEmotion); it then moves the mouth clip toward talk_meter. Touch handlers pick a reaction
 * clip by collider, push emotion_factor through MoveEmotion, play sounds and log an event. Rubbing
 * switches the main animation type to Rub, and Update then keeps feeding it voice and swipe
 * sounds. ProcessEmotion pulls emotion_factor back toward zero and maps it to emotion_type, which
 * ProcessIdle uses to choose a clip. Start must run before Update because it caches the mouth clip
 * state.
 */
using UnityEngine;

[System.Serializable]
public class Action_Normal : Action_Base
{
	/// <summary>
	/// Holds a boxed bool written by ProcessInput and read only through IsTrue, so an unset null
	/// counts as false.
	/// </summary>
	public object touch_moved_on_head;
	public object touch_moved_on_foot;
	//감정 시스템
	public EmotionType emotion_type;
	/// <summary>
	/// Kept within -2..2 by MoveEmotion, and drifts back toward 0 in ProcessEmotion.
	/// </summary>
	public float emotion_factor;
	
	public TalkingAniType talkingani_type;
	
	/// <summary>
	/// While above zero, Update skips input, idle and emotion processing; the fifth head tap sets
	/// it to the length of head_hit_02.
	/// </summary>
	public float inputlock_remain_time;
	
	/// <summary>
	/// Refreshed on every touch event and when hearing ends; ProcessIdle waits 5 to 10 seconds past
	/// it before an idle clip.
	/// </summary>
	public float lastinput_time;

	public float next_idle_ani_time;
	
	/// <summary>
	/// Cast to string by Stop and StartHearing so they can halt the idle clip that last played.
	/// </summary>
	public object last_idle_ani_name;
	
	/// <summary>
	/// Counts consecutive head taps; any other touch-down, face slap or foot swipe resets it, and
	/// the fifth tap triggers the knock-down.
	/// </summary>
	public int head_hit_count;
	/// <summary>
	/// Layer setup runs only when eltator_animation already exists. Layer -1 holds the stand and rub
	/// loops, layer 1 the one-shot reactions that override them, layer 2 the additive head tap, and
	/// layer 3 the mouth, so talking shows over any body clip.
	/// </summary>
	public Action_Normal()
	{
		//한번만 호출
		if(!eltator_animation) return;
		
		eltator_animation["normal_stand_01"].layer = -1;
		eltator_animation["happy_stand_01"].layer = -1;
		eltator_animation["angry_stand_01"].layer = -1;
	
		eltator_animation["normal_idle_01"].layer = 1;
		eltator_animation["normal_idle_02"].layer = 1;
		eltator_animation["happy_idle_01"].layer = 1;
		eltator_animation["happy_idle_02"].layer = 1;
		eltator_animation["angry_idle_01"].layer = 1;
		eltator_animation["hungry_01"].layer = 1;
		
		eltator_animation["body_rub_01"].layer = -1;
		eltator_animation["body_rub_02"].layer = -1;
		
		eltator_animation["body_hit_01"].layer = 1;
		
		eltator_animation["leftfoot_hit_01"].layer = 1;
		eltator_animation["rightfoot_hit_01"].layer = 1;
		eltator_animation["foot_swipe_01"].layer = 1;
		
		eltator_animation["lefthand_hit_01"].layer = 1;
		eltator_animation["righthand_hit_01"].layer = 1;
		
		eltator_animation["righteye_hit_01"].layer = 1;
		eltator_animation["lefteye_hit_01"].layer = 1;
		
		eltator_animation["head_hit_01"].layer = 2;
		eltator_animation["head_hit_01"].blendMode = AnimationBlendMode.Additive;
		eltator_animation["head_hit_02"].layer = 1;
		
		eltator_animation["leftface_hit_01"].layer = 1;
		eltator_animation["rightface_hit_01"].layer = 1;

		eltator_animation["mouth_talk_small_02_copy"].layer = 3;
		
		emotion_type = EmotionType.Normal;
		
		talkingani_type = TalkingAniType.None;
		
		inputlock_remain_time = 0;
		
		// Starts the idle wait from construction; Start sets it again when the action begins.
		lastinput_time = Time.time;
		
		next_idle_ani_time = Time.time;
		
		emotion_factor = 0;
		
		talk_meter = 0;
		
		show_hungry_icon = false;
		
		hearing = false;
	}

	public	override	void 	Start()
	{
		//기본 애니메이션 탑재
		eltator_control.SetMainAniType(MainAniType.Normal, 0);
		
		//현재 이동 준비
		lastinput_time = Time.time;
		inputlock_remain_time = 0;
		
		head_hit_count = 0;

		// ProcessTalkMeter reads this cached state every frame, so Start has to run before Update;
		// speed 0 means the clip is scrubbed by setting its time rather than played.
		talk_ani_state = eltator_animation["mouth_talk_small_02_copy"];
		talk_ani_state.speed = 0;

		// On every platform except iPhone, the controller's AudioSource is stopped.
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			//잠금모드에서 끄기
			eltator_control.GetComponent<AudioSource>().Stop();
		}
		adModule.ShowAd();
		
		eltator_control.planted_carrot_root.SetActiveRecursively(true);
	}

	public	override	void 	Stop()
	{
		//j_action_stack을 타고 다른 액션을 하기전에 호출됨
		
		//말하기 중지
		eltator_animation.Stop("mouth_talk_small_02_copy");
		//마지막 가만히 있는 동작 멈춤
		eltator_animation.Stop((string)last_idle_ani_name);
	}
	
	public virtual	void MoveEmotion(float delta)
	{
		// Example: factor 1.5 plus a rub of 1 gives 2.5, clamped to 2; five eye hits from 0 give
		// -1.65.
		emotion_factor = emotion_factor + delta;
		if(emotion_factor < -2) emotion_factor = -2;
		if(emotion_factor > 2) emotion_factor = 2;		
	}
	
	public	float	talk_meter;			//길이
	public	AnimationState	talk_ani_state;		//미리 캐싱해두기 위해
	
	public virtual	void StartTalking()
	{
		// StopTalking clears talk_meter first; any type other than None also stops ProcessIdle
		// from starting idle clips.
		StopTalking();
		talkingani_type = TalkingAniType.Big;
	}
	public virtual	void StopTalking()
	{
		talkingani_type = TalkingAniType.None;
		talk_meter = 0;
	}
	/// <summary>
	/// Used only while the main animation type is Rub; set when a rub starts and advanced by
	/// Update.
	/// </summary>
	public	float	next_body_rub_audio_voice_time;
	public	EltatorAudioClip	next_body_rub_audio_voice;
	
	public	float 	next_body_rub_audio_time;
	
	public	bool	show_hungry_icon;
	public	float	show_hungry_icon_end_time;
	
	public	bool	hearing;
	public virtual	void StartHearing()
	{
		// Switches to EarHear only from Normal, but hearing is set in every case, and that blocks
		// idle clips.
		if(eltator_control.GetMainAniType() == MainAniType.Normal)
		{
			eltator_control.SetMainAniType(MainAniType.EarHear, 0);
			if(eltator_animation.IsPlaying((string)last_idle_ani_name))
			{
				eltator_animation.Stop((string)last_idle_ani_name);
			}
		}
		
		hearing = true;
	}
	
	public virtual	void StopHearing()
	{
		// Restores Normal only if still in EarHear, then restarts the idle wait so a new idle clip
		// needs another 5 to 10 seconds.
		if(eltator_control.GetMainAniType() == MainAniType.EarHear)
		{
			eltator_control.SetMainAniType(MainAniType.Normal, 0);
			lastinput_time = Time.time;
		}
			
		hearing = false;
	}
	
	public	override	void Update()
	{
		// The lock counts down by frame time and is clamped at 0; while locked, touches are
		// ignored but the mouth and rub audio still update.
		if(inputlock_remain_time > 0)
		{
			inputlock_remain_time -= Time.deltaTime;
			if(inputlock_remain_time < 0) inputlock_remain_time = 0;
		}
		else
		{
			ProcessInput();
			// A touch on the ear switches the action, so the rest of this frame is skipped,
			// including the talk meter and rub audio.
			if( eltator_control.GetCurAction() != (int)ActionType.Normal ) return;
			
			ProcessIdle();
			ProcessEmotion();
		}
		
		ProcessTalkMeter();
		
		if(eltator_control.GetMainAniType() == MainAniType.Rub)
		{
			// After a voice clip plays, the next one is scheduled at the clip's length plus a
			// random 0.2 to 0.5 second gap.
			if(Time.time >= next_body_rub_audio_voice_time)
			{
				//다음 소리 대기
				PlayAudioOneShot(next_body_rub_audio_voice);
				
				next_body_rub_audio_voice_time = 
					Time.time + 
					next_body_rub_audio_voice.length +
					Random.Range(0.2f, 0.5f);
					
			
				//음성이 스왑
				if(next_body_rub_audio_voice != eltator_sound.eltator_body_swipe)
				{	
					next_body_rub_audio_voice = 
						eltator_sound.eltator_laugh[
						EtcModule.IntRandom(0,5)];
				}
			}
			
			//그냥 쓰는 톡톡소리
			if(Time.time >= next_body_rub_audio_time)
			{
				// The swipe tap sound is rescheduled at its own length, so it loops back to back
				// for as long as the rub lasts.
				PlayAudioOneShot(eltator_sound.body_swipe);
				
				//다음소리
				next_body_rub_audio_time = Time.time + eltator_sound.body_swipe.length;
			}
		}
	}
	
	public virtual	void SetTalkMeter(float meter)
	{
		// Scales the input by 10/60; for example, 6 becomes 1.0, and that is the target clip time.
		talk_meter = meter * 10 / 60;
	}
	
	public virtual	void ProcessTalkMeter()
	{
		float ptime = talk_ani_state.time;
				
		float time = ptime;
		
		float	velocity = 0f;
		
		// Opening the mouth moves at 2/3 and closing at 1/12 of that rate.
		if(talk_meter > talk_ani_state.time)
		{
			velocity = 2f/3f;
		}
		else
		{
			velocity = 2f/3f/8;
		}
		
		// The step is frame time times velocity divided by the remaining gap, so it grows as the
		// gap shrinks and takes its sign from the gap. Example: target 1, time 0.5, delta 0.03 at
		// 2/3 gives 0.02/0.5 = 0.04. A zero gap gives an infinite step, which the clamp below
		// turns into no change.
		float	add = talk_meter - ptime;
		add = Time.deltaTime * velocity / add;
		
		if(add > 0)
		{
			// An overshoot snaps to the target instead of passing it, in both directions.
			if( ptime + add > talk_meter )
			{
				time = talk_meter;
			}
			else
			{
				time += add;
			}
		}
		else if(add < 0)
		{
			if( ptime + add < talk_meter )
			{
				time = talk_meter;
			}
			else
			{
				time += add;
			}
		}
		
		if(ptime != time)
		{
			talk_ani_state.time = time;
		}
		
		// While the clip time is above 0, it is held frozen at that pose on layer 3; at 0 it is
		// stopped and its speed restored.
		if(talk_ani_state.time > 0)
		{			
			talk_ani_state.speed = 0;
			eltator_animation.CrossFade("mouth_talk_small_02_copy", 0);
		}
		else
		{
			talk_ani_state.speed = 1;
			eltator_animation.Stop("mouth_talk_small_02_copy");
		}
	}
	
	public virtual	void ProcessEmotion()
	{
		//평가 혹은 회귀
		float		delta = 0.05f;
		// Drifts toward 0 at 0.05 per second; from the cap of 2, the factor takes 40 seconds to
		// reach 0.
		if(emotion_factor >= 0)
		{
			//평가
			emotion_factor = emotion_factor - Time.deltaTime * delta;	
			if(emotion_factor <= 0)
			{
				emotion_factor = 0;
			}
		}
		else if(emotion_factor <= 0)
		{
			//회귀
			emotion_factor = emotion_factor + Time.deltaTime * delta;
			if(emotion_factor >= 0)
			{
				emotion_factor = 0;
			}
		}

		// Below -0.9 counts as Angry and above 0.8 as Happy. Example: three eye hits from 0
		// (-0.99) give Angry; one rub (+1) gives Happy for about 4 seconds, until the decay passes
		// 0.8.
		float		emotion_border_factor = 0.8f;
		float		angry_border_factor = -0.9f;

		if(emotion_factor < angry_border_factor)
			emotion_type = EmotionType.Angry;
		else if(emotion_factor > emotion_border_factor)
			emotion_type = EmotionType.Happy;
		else
			emotion_type = EmotionType.Normal;
	}

	public virtual	void ProcessIdle()
	{
		// Idle clips run only in the Normal main type and never on Android.
		if(eltator_control.GetMainAniType() != MainAniType.Normal) return;
		if(Application.platform == RuntimePlatform.Android) return;
		
		// The 5 to 10 second threshold is drawn again every frame, so the actual wait falls
		// somewhere in that range.
		if(Time.time - lastinput_time > UnityEngine.Random.Range(5f, 10f)
		&& Time.time > next_idle_ani_time)
		{
			if(talkingani_type == TalkingAniType.None
			&& hearing == false)
			{
				string	idle_ani = null;
				
				// When hungry, 80% of idle picks play hungry_01 and show the icon until 1 second
				// after that clip ends.
				if(eltator_control.IsHungry() && Random.Range(0.0f, 1.0f) < 0.8f)
				{
					idle_ani = "hungry_01";
					show_hungry_icon = true;
					show_hungry_icon_end_time = Time.time + eltator_animation[idle_ani].length + 1;
					PlayAudioOneShot(eltator_sound.eltator_hungry);
				}
				else
				{
					switch(emotion_type)
					{
					case EmotionType.Normal:
						//하품이 베이스 이기에
						if(Random.Range(0.0f, 1.0f) < 0.2f)
						{
							idle_ani = "normal_idle_01";
							PlayAudioOneShotDelayed(eltator_sound.eltator_yawn, 1f);
						}
						else
						{
							idle_ani = "normal_idle_02";
							PlayAudioOneShotDelayed(eltator_sound.eltator_cheear[0], 0.26666666666666666666666666666667f);
							PlayAudioOneShotDelayed(eltator_sound.eltator_cheear[1], 0.26666666666666666666666666666667f + 1.5f);
						}
						break;
					case EmotionType.Happy:
						if(Random.Range(0.0f, 1.0f) < 0.5f)
						{
							idle_ani = "happy_idle_01";
						}
						else
						{
							idle_ani = "happy_idle_02";
						}
						PlayAudioOneShot(eltator_sound.eltator_cheear[EtcModule.IntRandom(0, 1)]);
						break;
					case EmotionType.Angry:
						//짹짹은 무시
						idle_ani = "angry_idle_01";
						PlayAudioOneShot(eltator_sound.eltator_angry[EtcModule.IntRandom(0, 1)]);
						break;
					}
				}
				
				// PlayNow cuts into whatever is on the layer; the name is kept so Stop and
				// StartHearing can end the clip.
				eltator_animation.CrossFadeQueued(idle_ani, 0.1f, QueueMode.PlayNow);
				last_idle_ani_name = idle_ani;
				
				// The next idle clip waits until this one finishes plus 2 to 3 seconds.
				next_idle_ani_time = Time.time + eltator_animation[idle_ani].length + Random.Range(2f, 3f);			
			}
			else
			{
				//다음 애니메이션은 나중에
				next_idle_ani_time = Time.time + Random.Range(1f, 2f);
			}
		}
	}
	
	private static bool IsTrue(object flag)
	{
		// True only for a boxed true; null or any non-bool value gives false.
		return flag is bool && (bool)flag;
	}
	
	public virtual	void ProcessInput()
	{
		Vector3		delta;

		//입력 체크
		if(InputModule.TouchDown())
		{
			// Each new touch clears the latches, so a head or foot drag must be detected again.
			touch_moved_on_head = false;
			touch_moved_on_foot = false;
			
			lastinput_time = Time.time;
			
			TouchData	start = InputModule.touch_start;
			
			// Grabbing the ear hands control to the EarHold action, and no hit reaction plays.
			if(start.collider == eltator_control.ear_collider)
			{
				//세이도 가자
				//이 액션때문에 main action type이 어떤 애니메이션을 쓰던간에 적용되지 않음
				eltator_control.SetCurAction(ActionType.EarHold);
			}
			else
			{
				bool		head_hitted = false;
				
				if(start.collider == eltator_control.lfoot_collider)
				{	
					eltator_animation.CrossFadeQueued("leftfoot_hit_01", 0.05f, QueueMode.PlayNow);
					// Foot and hand hits cost 0.1 emotion, eye and head taps 0.33, and face slaps,
					// foot swipes and the knock-down a full 1.
					MoveEmotion(-0.1f);
					
					PlayAudioOneShot(eltator_sound.foot_hit);
					PlayAudioOneShotDelayed(eltator_sound.eltator_foot_hit, 0.1f);
					EtcModule.LogAnalyticsEvent("Hit_LeftFoot", string.Empty);
				}
				else if(start.collider == eltator_control.rfoot_collider)
				{
					eltator_animation.CrossFadeQueued("rightfoot_hit_01", 0.05f, QueueMode.PlayNow);
					MoveEmotion(-0.1f);
					
					PlayAudioOneShot(eltator_sound.foot_hit);
					
					PlayAudioOneShotDelayed(eltator_sound.eltator_foot_hit, 0.1f);
					EtcModule.LogAnalyticsEvent("Hit_RightFoot", string.Empty);
				}
				else if(start.collider == eltator_control.lhand_collider)
				{
					eltator_animation.CrossFadeQueued("lefthand_hit_01", 0.05f, QueueMode.PlayNow);
					MoveEmotion(-0.1f);
					
					PlayAudioOneShot(eltator_sound.hand_hit[EtcModule.IntRandom(0, 1)]);
					EtcModule.LogAnalyticsEvent("Hit_LeftHand", string.Empty);
				}
				else if(start.collider == eltator_control.rhand_collider)
				{
					eltator_animation.CrossFadeQueued("righthand_hit_01", 0.05f, QueueMode.PlayNow);
					MoveEmotion(-0.1f);
					
					PlayAudioOneShot(eltator_sound.hand_hit[EtcModule.IntRandom(0, 1)]);
					EtcModule.LogAnalyticsEvent("Hit_RightHand", string.Empty);
				}
				else if(start.collider == eltator_control.leye_collider)//왼쪽눈
				{
					eltator_animation.CrossFadeQueued("lefteye_hit_01", 0.05f, QueueMode.PlayNow);
					MoveEmotion(-0.33f);
					
					PlayAudioOneShot(eltator_sound.eye_hit);
					PlayAudioOneShotDelayed(eltator_sound.eltator_eye_hit[EtcModule.IntRandom(0, 1)], 0.1f);
					EtcModule.LogAnalyticsEvent("Hit_LeftEye", string.Empty);
				}
				else if(start.collider == eltator_control.reye_collider)//오른쪽눈
				{
					eltator_animation.CrossFadeQueued("righteye_hit_01", 0.05f, QueueMode.PlayNow);
					MoveEmotion(-0.33f);
					
					PlayAudioOneShot(eltator_sound.eye_hit);
					PlayAudioOneShotDelayed(eltator_sound.eltator_eye_hit[EtcModule.IntRandom(0, 1)], 0.1f);
					EtcModule.LogAnalyticsEvent("Hit_RightEye", string.Empty);
				}
				else if(start.collider == eltator_control.head_collider)
				{
					head_hit_count++;
					
					// On the fifth tap in a row, the counter resets, head_hit_02 plays, and input
					// is locked for the clip's full length.
					if(head_hit_count >= 5)
					{
						//토끼 닥-치기 공격
						head_hit_count = 0;
						
						eltator_animation.CrossFadeQueued("head_hit_02", 0.1f);
						MoveEmotion(-1);
						
						inputlock_remain_time = eltator_animation["head_hit_02"].length;
						
						PlayAudioOneShot(eltator_sound.head_hit);
						PlayAudioOneShot(eltator_sound.eltator_head_hit);
						
						eltator_control.effect_star.ShowEffect(1.9666667f, 2.6666667f);
						
						EtcModule.LogAnalyticsEvent("Hit_Head_Down", string.Empty);
					}
					else
					{						
						//재생중인 애니메이션 정리
						eltator_animation.Stop("head_hit_01");
						
						//재생
						eltator_animation.Blend("head_hit_01",  1, 0.07f);
						MoveEmotion(-0.33f);
						
				
						PlayAudioOneShot(eltator_sound.head_hit);
						//헤드는 얼굴로 에니
						head_hitted = true;
						EtcModule.LogAnalyticsEvent("Hit_Head", string.Empty);
					}
				}
				
				// Any touch-down off the head, even on empty space, breaks the tap streak.
				if(!head_hitted)
				{
					head_hit_count = 0;
				}
				
			}
		}
		else if(InputModule.TouchUp())
		{
			lastinput_time = Time.time;
			
			TouchData	start = InputModule.touch_start;
			TouchData	end = InputModule.touch_end;
			
			delta = end.pos - start.pos;
			// Counts as a tap only if the touch moved under 20 units and was released within 0.5
			// seconds on the collider where it began.
			if(delta.magnitude < 20 && Time.time - start.time < 0.5f)
			{
				//충돌체가 같아야함
				if(start.collider == end.collider)
				{
					if(end.collider == eltator_control.body_collider)
					{
						//몸통 닥 공격
						eltator_animation.CrossFadeQueued("body_hit_01", 0.05f, QueueMode.PlayNow);
						MoveEmotion(-0.33f);
						
						PlayAudioOneShot(eltator_sound.body_hit);
						PlayAudioOneShotDelayed(eltator_sound.eltator_body_hit, 0.1f);
						EtcModule.LogAnalyticsEvent("Hit_Body", string.Empty);
					}
				}
			}
			
			//평범으로 되돌리기
			eltator_control.SetMainAniType(MainAniType.Normal, Random.Range(0.0f, 1.0f));			
		}
		else if(InputModule.TouchMove())
		{
			lastinput_time = Time.time;
			
			TouchData	start = InputModule.touch_start;
			TouchData	move = InputModule.touch_move;
			
			//몸통 문지르기
			if(start.collider == eltator_control.body_collider 
			&& move.collider == eltator_control.body_collider)
			{
				delta = move.pos - start.pos;
				// A rub starts once the drag on the body passes 10 units and 0.2 seconds, and only
				// once per rub because of the Rub check below.
				if(delta.magnitude > 10 && Time.time - start.time > 0.2f)
				{
					//10활 0.2초 지났을때 애니메이션 변경
					float		rand = 0f;
					
					//중복 방지
					if(eltator_control.GetMainAniType() != MainAniType.Rub)
					{
						MoveEmotion(1);
						
						rand = Random.Range(0.0f, 1.0f);
						
						eltator_control.SetMainAniType(MainAniType.Rub, rand);
						
						PlayAudioOneShot(eltator_sound.body_swipe);
						next_body_rub_audio_time = Time.time + eltator_sound.body_swipe.length;
						
						//50%확율로 즐기는 소리
						if(rand < 0.5f)
						{
							//많이 기분이 좋을때
							PlayAudioOneShot(eltator_sound.eltator_body_swipe);
				
							next_body_rub_audio_voice_time = Time.time + eltator_sound.eltator_body_swipe.length;
							next_body_rub_audio_voice = eltator_sound.eltator_body_swipe;
						}
						else
						{
							EltatorAudioClip		laugh = eltator_sound.eltator_laugh[
								EtcModule.IntRandom(0,5)];
								
							PlayAudioOneShot(laugh);
							next_body_rub_audio_voice_time = 
								Time.time + 
								laugh.length +
								Random.Range(0.2f, 0.5f);
								
								
							next_body_rub_audio_voice = eltator_sound.eltator_laugh[EtcModule.IntRandom(0,5)];
						}
						
						EtcModule.LogAnalyticsEvent("Body_Rub", string.Empty);
					}
				}
			}
			
			//한번 적용 이후 잠시 턱을 움직이면 액션 쓸 수 있게 되는 것 방지
			if(!IsTrue(touch_moved_on_head))
			{
				//머리로 옮겼음
				touch_moved_on_head = move.collider == eltator_control.head_collider;
			}

			if(!IsTrue(touch_moved_on_foot))
			{
				//발로 옮겼음
				touch_moved_on_foot = move.collider == eltator_control.lfoot_collider || move.collider == eltator_control.rfoot_collider;
			}

			if(IsTrue(touch_moved_on_head))
			{
				delta = move.pos - start.pos;
				
				// A face slap needs a horizontal drag of more than a quarter of the screen width
				// that crosses the centre. Example: on a width of 1024, over 256 px, from x < 512
				// to x > 512.
				if(Mathf.Abs(delta.x) > Screen.width / 4)
				{
					if(start.pos.x < Screen.width / 2 && move.pos.x > Screen.width / 2)
					{
						//왼->오
						eltator_animation.CrossFadeQueued("rightface_hit_01", 0, QueueMode.PlayNow);
						MoveEmotion(-1f);
						
						PlayAudioOneShot(eltator_sound.face_hit);
						PlayAudioOneShot(eltator_sound.eltator_face_hit);
						
						//한번만 적용
						touch_moved_on_head = false;
						
						//처리가 끝난 시작점을 현재점으로 옮김
						InputModule.touch_start = move;
						
						head_hit_count = 0;
						
						EtcModule.LogAnalyticsEvent("Hit_RightFace", string.Empty);
					}
					else if(start.pos.x > Screen.width / 2 && move.pos.x < Screen.width / 2)
					{
						//오->왼
						eltator_animation.CrossFadeQueued("leftface_hit_01", 0, QueueMode.PlayNow);
						MoveEmotion(-1);
						
						PlayAudioOneShot(eltator_sound.face_hit);
						PlayAudioOneShot(eltator_sound.eltator_face_hit);
						
						//한번만 적용
						touch_moved_on_head = false;
						
						//처리가 끝난 시작점을 현재점으로 옮김
						InputModule.touch_start = move;
						
						head_hit_count = 0;
						
						EtcModule.LogAnalyticsEvent("Hit_LeftFace", string.Empty);
					}
				}
			}
			
			if(IsTrue(touch_moved_on_foot))
			{
				delta = move.pos - start.pos;
				
				// A foot swipe needs a drag of more than half the screen width, and it does not
				// retrigger while its clip is still playing.
				if(Mathf.Abs(delta.x) > Screen.width / 2)
				{
					if( !eltator_animation.IsPlaying("foot_swipe_01") )
					{
						eltator_animation.CrossFadeQueued("foot_swipe_01", 0, QueueMode.PlayNow);
						MoveEmotion(-1);
						
						PlayAudioOneShot(eltator_sound.foot_swipe);
						PlayAudioOneShotDelayed(eltator_sound.land, 3.2f / 12f);
						head_hit_count = 0;
						
						EtcModule.LogAnalyticsEvent("Swipe_Foot", string.Empty);
					}
				}
			}
		}
	}
	
	public	override	void OnGUI()
	{
		if(show_hungry_icon)
		{
			if(Time.time >= show_hungry_icon_end_time)
			{
				show_hungry_icon = false;
			}
			else
			{
				//귀 앞에 배치
				var		screen_pos = 
					Camera.main.WorldToScreenPoint(
					eltator_control.ear_collider.bounds.center
					+ new Vector3(-0.05f, 0.03f, 0f));
				// Screen coordinates count y from the bottom and GUI coordinates from the top, so
				// y is flipped before the icon is centred on that point.
				screen_pos.y = Screen.height - screen_pos.y;
				
				Texture		tex = EltatorUI.GetInstance().real_hungry;
	
				var		rect = new Rect();
				rect.x = screen_pos.x;
				rect.y = screen_pos.y;
	
				rect.x -= tex.width / 2;
				rect.y -= tex.height / 2;
				
				rect.width = tex.width;
				rect.height = tex.height;

				// Alpha is the remaining time times 5, capped at 1, so the icon stays opaque until
				// its last 0.2 seconds; with 0.1 seconds left it is 0.5.
				float		alpha = show_hungry_icon_end_time - Time.time;
				alpha *= 5;	//반초전에 완전 탁해짐
				alpha = alpha > 1 ? 1 : alpha;
				
				GUI.color = new Color(1f, 1f, 1f, alpha);
				GUI.DrawTexture(rect, tex);
				// Restoring white keeps the tint from spreading to GUI drawn after this.
				GUI.color = Color.white;
			}
		}
	}
}
