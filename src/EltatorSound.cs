/*
 * Holds every sound clip the game plays as serialized fields, and once Start runs it publishes
 * itself through two static references and initializes each clip. Code elsewhere reaches it
 * through GetInstance or through the static field on Action_Base, and both stay null until Start
 * has run. Fields are either single clips or arrays of variants. The two overloads of
 * InitEltatorAudioClip give both shapes the same Init treatment.
 */
using UnityEngine;

[System.Serializable]
public class EltatorSound : MonoBehaviour
{	
	/// <summary>
	/// Assigned in Start, not Awake, so a script that reads it during its own Awake, or during a
	/// Start that Unity happens to run earlier, gets null.
	/// </summary>
	static public EltatorSound instance = null;
	
	//sound_effect.prefab
	public EltatorAudioClip a10t_fall;
	public EltatorAudioClip a10t_land;
	public EltatorAudioClip a10t_move;
	public EltatorAudioClip ball_hit;
	public EltatorAudioClip ball_land;
	public EltatorAudioClip body_hit;
	public EltatorAudioClip body_swipe;
	public EltatorAudioClip carrot_eat;
	public EltatorAudioClip crash;
	public EltatorAudioClip dance_bgm;
	public EltatorAudioClip dance_bgm_zombie;
	public EltatorAudioClip shop_bgm;
	public EltatorAudioClip ear_hold_throw;
	public EltatorAudioClip eye_hit;
	public EltatorAudioClip face_hit;
	public EltatorAudioClip foot_hit;
	public EltatorAudioClip foot_swing;
	public EltatorAudioClip foot_swipe;
	/// <summary>
	/// Array fields such as this go through the array overload of InitEltatorAudioClip, which calls
	/// Init on each element in turn.
	/// </summary>
	public EltatorAudioClip[] hand_hit;
	public EltatorAudioClip hand_swing;
	public EltatorAudioClip head_hit;
	
	//eltator_voice.prefab
	public EltatorAudioClip eltator_body_hit;
	public EltatorAudioClip eltator_body_swipe;
	public EltatorAudioClip[] eltator_ear_hold;
	public EltatorAudioClip[] eltator_ear_up;
	public EltatorAudioClip[] eltator_eye_hit;
	public EltatorAudioClip eltator_face_hit;
	public EltatorAudioClip eltator_fall;
	public EltatorAudioClip eltator_foot_hit;
	public EltatorAudioClip eltator_head_hit;
	public EltatorAudioClip[] eltator_laugh;
	public EltatorAudioClip[] eltator_trampolin;
	public EltatorAudioClip eltator_carrot_swallow;
	public EltatorAudioClip eltator_suprise;
	public EltatorAudioClip[] eltator_angry;
	public EltatorAudioClip eltator_yawn;
	public EltatorAudioClip jumprope_hit;
	public EltatorAudioClip jumprope_jump;
	public EltatorAudioClip jumprope_swipe;
	public EltatorAudioClip land;
	public EltatorAudioClip skate_dock;
	public EltatorAudioClip skate_land;
	public EltatorAudioClip skate_olly;
	public EltatorAudioClip skate_roll;
	public EltatorAudioClip trampoline_bounce;
	public EltatorAudioClip skate_slide;
	public EltatorAudioClip skate_swing;
	public EltatorAudioClip star_dizzy;
	public EltatorAudioClip trampoline_eat;
	public EltatorAudioClip eltator_trampoline_hit;
	public EltatorAudioClip[] eltator_cheear;
	public EltatorAudioClip purchase;
	
	public EltatorAudioClip eltator_hungry;

	/// <summary>
	/// Returns null before Start has run or when no EltatorSound is in the scene.
	/// </summary>
	public static EltatorSound GetInstance() {
		return instance;
	}
	
	/// <summary>
	/// Calls Init directly, so a field left unassigned throws NullReferenceException, and the
	/// remaining calls in Start are skipped.
	/// </summary>
	public static void InitEltatorAudioClip(EltatorAudioClip clip)	{
		clip.Init();
	}
	
	/// <summary>
	/// Initializes elements in array order. A null array throws before any element is touched. A
	/// null element throws partway through, which leaves the later elements uninitialized.
	/// </summary>
	public static void InitEltatorAudioClip(EltatorAudioClip[] clip) {
		foreach (EltatorAudioClip subitem in clip)
			subitem.Init();
	}
	
	public virtual void  Start() {
		// Both static references are set before any clip is initialized, so they are already
		// published even if one of the Init calls below throws.
		instance = this;
		// Action_Base code reads sounds through its own static field rather than GetInstance, so
		// that field is filled here as well.
		Action_Base.eltator_sound = this;
		
		//sound_effect.prefab
		InitEltatorAudioClip (a10t_fall);
		InitEltatorAudioClip (a10t_land);
		InitEltatorAudioClip (a10t_move);
		InitEltatorAudioClip (ball_hit);
		InitEltatorAudioClip (ball_land);
		InitEltatorAudioClip (body_hit);
		InitEltatorAudioClip (body_swipe);
		InitEltatorAudioClip (carrot_eat);
		InitEltatorAudioClip (crash);
		InitEltatorAudioClip (dance_bgm);
		InitEltatorAudioClip (dance_bgm_zombie);
		InitEltatorAudioClip (shop_bgm);
		InitEltatorAudioClip (ear_hold_throw);
		InitEltatorAudioClip (eye_hit);
		InitEltatorAudioClip (face_hit);
		InitEltatorAudioClip (foot_hit);
		InitEltatorAudioClip (foot_swing);
		InitEltatorAudioClip (foot_swipe);
		InitEltatorAudioClip (hand_hit);
		InitEltatorAudioClip (hand_swing);
		InitEltatorAudioClip (head_hit);
		
		//eltator_voice.prefab
		InitEltatorAudioClip (eltator_body_hit);
		InitEltatorAudioClip (eltator_body_swipe);
		InitEltatorAudioClip (eltator_ear_hold);
		InitEltatorAudioClip (eltator_ear_up);
		InitEltatorAudioClip (eltator_eye_hit);
		InitEltatorAudioClip (eltator_face_hit);
		InitEltatorAudioClip (eltator_fall);
		InitEltatorAudioClip (eltator_foot_hit);
		InitEltatorAudioClip (eltator_head_hit);
		InitEltatorAudioClip (eltator_laugh);
		InitEltatorAudioClip (eltator_trampolin);
		InitEltatorAudioClip (eltator_carrot_swallow);
		InitEltatorAudioClip (eltator_suprise);
		InitEltatorAudioClip (eltator_angry);
		InitEltatorAudioClip (eltator_yawn);
		InitEltatorAudioClip (jumprope_hit);
		InitEltatorAudioClip (jumprope_jump);
		InitEltatorAudioClip (jumprope_swipe);
		InitEltatorAudioClip (land);
		InitEltatorAudioClip (skate_dock);
		InitEltatorAudioClip (skate_land);
		InitEltatorAudioClip (skate_olly);
		InitEltatorAudioClip (skate_roll);
		InitEltatorAudioClip (trampoline_bounce);
		InitEltatorAudioClip (skate_slide);
		InitEltatorAudioClip (skate_swing);
		InitEltatorAudioClip (star_dizzy);
		InitEltatorAudioClip (trampoline_eat);
		InitEltatorAudioClip (eltator_trampoline_hit);
		InitEltatorAudioClip (eltator_cheear);
		InitEltatorAudioClip (purchase);

		InitEltatorAudioClip (eltator_hungry);
	}
	
	/// <summary>
	/// Empty per-frame hook; because it is virtual, a subclass can override it.
	/// </summary>
	public virtual void  Update() {
	}
}
