/*
 * Drives the pet character as a single shared behaviour. Start builds a table of action objects
 * indexed by ActionType and starts the Normal one, and then Update, OnGUI and the forwarding
 * methods pass their work to whichever action is current. SetCurAction is the only place that
 * changes the current action: it stops the old action before starting the new one. Alongside this,
 * the class saves the carrot count, hunger gauge and timestamps in PlayerPrefs, lowers hunger by
 * elapsed real hours, and picks the body animation each frame from the main-animation type. It
 * also slides two GUI windows in and out, using timestamps set by ShowFreecashNotif and
 * Show_Score.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class EltatorControl : MonoBehaviour
{
	public Collider body_collider;
	public Collider lfoot_collider;
	public Collider rfoot_collider;
	public Collider lhand_collider;
	public Collider rhand_collider;
	public Collider leye_collider;
	public Collider reye_collider;
	public Collider head_collider;
	public Collider ear_collider;
	public Collider ground_collider;
	
	public GameObject ear_control;
	
	public GameObject object_carrot;
	public GameObject object_trampoline;
	public GameObject object_jumprope;
	public GameObject object_ball;
	public PhysicMaterial object_ball_material;
	public GameObject object_ball_carrot;
	public GameObject object_random_skateboard;
	public GameObject object_random_eltator_ball_small;
	public GameObject object_random_eltator_ball_small_01;
	public GameObject object_random_eltator_ball_small_02;
	public GameObject object_random_eltator_ball_small_03;
	public GameObject object_random_eltator_ball_small_04;
	public GameObject object_random_10t;
	public GameObject object_background;
	public GameObject object_shop;
	
	public Effect_Star effect_star;
	public Effect_Crash effect_crash_left;
	public Effect_Crash effect_crash_right;
	
	/// <summary>
	/// State for the coin notification window: notif means it is drawn, showing and hiding mark a
	/// slide in progress, and ani_time is the Time.time when that slide began.
	/// </summary>
	bool show_freecash_notif;
	int show_freecash_coins;
	bool show_freecash_showing;
	bool show_freecash_hiding;
	float show_freecash_ani_time;
	
	/// <summary>
	/// Same scheme as the coin notification fields, for the score window; ani_time also starts its
	/// three-second auto-hide.
	/// </summary>
	bool show_score_window;
	int show_score_score;
	bool show_score_showing;
	bool show_score_hiding;
	float show_score_ani_time;
	
	/// <summary>
	/// Time.time of the last registration attempt; register_apns turns true once an attempt
	/// succeeds, which ends the retries.
	/// </summary>
	float last_check_register_apns;
	bool register_apns;
	
	/// <summary>
	/// Whole hours since the previous run's saved ExecuteDateTime, set once in Start.
	/// </summary>
	[HideInInspector] public int past_hours;
	
	// gauge and carrot count
	[HideInInspector] public float hunger_gauge;
	[HideInInspector] public int carrot_count;
	
	/// <summary>
	/// Real clock time up to which hunger decay has already been applied; it is saved as
	/// ProcessHungerGaugeTime.
	/// </summary>
	[HideInInspector] public DateTime process_hunger_gauge_time;
	/// <summary>
	/// Game time of the last decay check; the value -1 forces a check on the first Update.
	/// </summary>
	float last_check_hunger_gauge_time;
	
	public GameObject planted_carrot_root;
	
	Transform eltator_transform;
	Animation eltator_animation;

	/// <summary>
	/// Set by SetMainAniType; PlayAnimation reads both values every frame, and the index chooses
	/// between two clips where a type has two.
	/// </summary>
	MainAniType mainani_type;
	float mainani_variation_index;
	
	public Vector3 start_pos;
	public Quaternion start_rot;
	
	/// <summary>
	/// Action objects indexed by the int value of ActionType; cur_action is an index into this
	/// array.
	/// </summary>
	UnityScript.Lang.Array actions;
	
	int cur_action;
	
	/// <summary>
	/// Cached Normal action, used by the talk and hear forwards and by PlayAnimation's emotion
	/// lookup.
	/// </summary>
	Action_Normal action_normal;
	
	GameObject go;
	
	[NonSerialized]
	static EltatorControl instance;
	
	/// <summary>
	/// instance is assigned in Start, not Awake, so code that runs before this Start gets null.
	/// </summary>
	public static EltatorControl GetInstance()
	{
		return instance;
	}
	
	public virtual void Awake()
	{
		float target_frame_rate = 60;
		Application.targetFrameRate = (int)target_frame_rate;
		
		go = this.gameObject;
	}
	
	public virtual void Start()
	{
		instance = this;
		
		VoiceMan.Init();
		
		actions = new UnityScript.Lang.Array(7);
		
		// Each slot holds one action whose Start, Stop, Update, OnGUI and TryAction this class
		// calls; the slot index is the ActionType value.
		actions[(int)ActionType.Normal] = new Action_Normal();		// 0. normal
		actions[(int)ActionType.Carrot] = new Action_Carrot();		// 1. carrot
		actions[(int)ActionType.Trampoline] = new Action_Trampoline();	// 2.trampoline
		actions[(int)ActionType.Jumprope] = new Action_Jumprope();	// 3. jump rope
		actions[(int)ActionType.Dance] = new Action_Dance();		// 4. dance
		actions[(int)ActionType.Random] = new Action_Random();		// 5. random
		actions[(int)ActionType.EarHold] = new Action_EarHold();		// 6. ear hold
		actions[(int)ActionType.Shop] = new Action_Shop();		// 7.  need  freecash
		actions[(int)ActionType.PaidShop] = new Action_PaidShop();	// 8.  need real money
		actions[(int)ActionType.Moregames] = new Action_Moregames();	// 9. more games
		actions[(int)ActionType.Help] = new Action_Help();		// 10. help
		
		cur_action = (int)ActionType.Normal;
		
		action_normal = (Action_Normal)actions[(int)ActionType.Normal];
		
		animation.Stop();
		
		start_pos = this.transform.position;
		start_rot = this.transform.rotation;
	
		eltator_transform = this.transform;
		eltator_animation = animation;
		// Kinematic, so physics forces do not move the body; only script and animation place it.
		rigidbody.isKinematic = true;
		
		mainani_type = MainAniType.Normal;
		
		// The first action starts only after the array and cached transforms are ready.
		Action_Base cur_act = (Action_Base)actions[cur_action];
		cur_act.Start();
		
		UserData.Create();
		
		ShopManager.Create();
		
		// The effects are hidden by turning off their renderers, so their objects stay active.
		AllRendererEnable(effect_star.gameObject, false);
		AllRendererEnable(effect_crash_left.gameObject, false);
		AllRendererEnable(effect_crash_right.gameObject, false);
		
		show_freecash_notif = false;
		show_freecash_showing = false;
		show_freecash_hiding = false;
		show_freecash_ani_time = 0;
		
		show_score_window = false;
		show_score_showing = false;
		show_score_hiding = false;
		show_score_ani_time = 0;
		
		Resources.UnloadUnusedAssets();
		
		// snapshot time
		DateTime now = DateTime.Now;
		
		// past hours history
		string prev_datetime = PlayerPrefs.GetString("ExecuteDateTime", now.ToString());
		Debug.Log("prev datetime : " + prev_datetime);
		Debug.Log("now datetime : " + now.ToString());
		
		// The stored string is written in the round-trip ("o") format, which parses the same under
		// any locale; a first run (no key yet) parses "now" and gives zero past hours.
		DateTime pdatetime = DateTime.Parse(prev_datetime);
		TimeSpan timedelta = now - pdatetime;
		// The cast truncates toward zero, e.g. 5.9 hours gives 5.
		past_hours = (int)timedelta.TotalHours;
		PlayerPrefs.SetString("ExecuteDateTime", now.ToString("o") );
		Debug.Log("total hours : " + (past_hours));
		
		// hunger gauge and carrot count
		hunger_gauge = PlayerPrefs.GetFloat("HungerGauge", 0);
		Debug.Log("hunger gauge : " + hunger_gauge.ToString() );
		carrot_count = PlayerPrefs.GetInt("CarrotCount", 0);
		Debug.Log("carrot count : " + carrot_count.ToString() );

		
			// In the editor the loaded values are replaced with 0 and 5; they reach PlayerPrefs
			// only when an update method next saves them.
			if(Application.isEditor)
			{
				
				hunger_gauge = 0;
				carrot_count = 5;
				
				
			}
		
		// Defaults to now on the first run and is written straight back, so decay counts from the
		// first launch.
		process_hunger_gauge_time = DateTime.Parse(PlayerPrefs.GetString("ProcessHungerGaugeTime", now.ToString()));
		PlayerPrefs.SetString("ProcessHungerGaugeTime", process_hunger_gauge_time.ToString("o"));
		Debug.Log("process hunger gauge time : " + process_hunger_gauge_time.ToString() );
		last_check_hunger_gauge_time = -1;
		
		// The first registration attempt comes at least one second after Start.
		last_check_register_apns = Time.time;
		register_apns = false;
		
		VoiceMan.CreateVoiceMan();
		
		Debug.Log("======== udid : " + SystemInfo.deviceUniqueIdentifier);
	}
	
	public virtual void Update()
	{
		bool is_notif_showing = true;
		
		ProcessRegisterAPNS();
		
		// With is_notif_showing fixed at true, this reduces to: update the current action unless
		// the coin notification is up while Normal is current. E.g. a notification over Shop still
		// updates Shop, but one over Normal pauses Normal.
		if(show_freecash_notif != is_notif_showing || show_freecash_notif == is_notif_showing && cur_action != (int)ActionType.Normal)
		{
			Action_Base cur_act = (Action_Base)actions[cur_action];
			cur_act.Update();
		}
		
		VoiceMan.UpdateRecordLock();
		
		// These calls do not depend on the skip above; ProcessHungerGauge limits its own work to
		// once every 10 seconds.
		PlayAnimation();
		ProcessHungerGauge();
		
		// android system back button
		AndroidHelp.CheckAndroidSystemButtons(go);
	}
	
	////////////////////////////////////////////////
	// Messages
	public virtual void AlertView_Callback_Exit(string param)
	{
		// param is a JSON object; only the value "other" in its result field quits the app.
		JSONObject result = new JSONObject(param);
		string button = result.GetField("result").str;
		if(button == "other")
			Application.Quit();
	}
	
	public virtual void SetMainAniType(MainAniType anitype, float varindex) {
		mainani_type = anitype;
		mainani_variation_index = varindex;
	}
	
	public virtual MainAniType GetMainAniType() {
		return mainani_type;
	}
	
	////////////////////////////////////////////
	// set actions
	
	public virtual int GetCurAction() {
		return cur_action;
	}
	
	public virtual void SetCurAction(object act) {
		
		// A request equal to the current action returns early, so that action is not restarted.
		if(RuntimeServices.EqualityOperator(act, cur_action))
			return ;
		
		Action_Base cur_act = null;
		
		// stop cur action
		cur_act = (Action_Base)actions[cur_action];
		// The old action's Stop runs before cur_action changes, and the new action's Start runs
		// after.
		cur_act.Stop();
		
		cur_action = RuntimeServices.UnboxInt32(act);
		
		// start new action
		cur_act = (Action_Base)actions[cur_action];
		cur_act.Start();
	}
	
	public virtual void TryAction(object act)
	{
		// Calls the requested action's TryAction without making it the current action.
		Action_Base action = (Action_Base)actions[RuntimeServices.UnboxInt32(act)];
		action.TryAction();
	}
	
	public virtual object GetAction(object act_type) {
		return actions[RuntimeServices.UnboxInt32(act_type)];
	}
	
	public virtual void DoFreecashNotif(int windowID)
	{
		Rect r = new Rect();
		r.x = 0;
		r.y = 0;
		r.width = EltatorUI.GetInstance().real_freecash_notif.width;
		r.height = EltatorUI.GetInstance().real_freecash_notif.height;
		
		GUIStyle gs = new GUIStyle();
		gs.font = EltatorUI.GetInstance().real_font;
		gs.alignment = TextAnchor.UpperCenter;
		gs.normal.textColor = Color.white;
		
		UIExtension.DrawShadowLabel(EltatorUI.GetInstance().freecash_coin_rect, "+" + show_freecash_coins.ToString(), gs, 2);
		
		// The empty button covers the whole window, so a tap anywhere starts the slide-out.
		if(GUI.Button(r, string.Empty, gs))
		{
			show_freecash_hiding = true;
			show_freecash_ani_time = Time.time;
		}
	}
	
	public virtual void DoHighScore(int windowID)
	{
		Rect r = new Rect();
		r.x = 0;
		r.y = 0;
		r.width = EltatorUI.GetInstance().real_score_window.width;
		r.height = EltatorUI.GetInstance().real_score_window.height;
		
		GUIStyle gs = new GUIStyle();
		gs.font = EltatorUI.GetInstance().real_font;
		gs.alignment = TextAnchor.UpperCenter;
		gs.normal.textColor = Color.white;
		
		UIExtension.DrawShadowLabel(EltatorUI.GetInstance().score_window_score_rect, show_score_score.ToString(), gs, 2);
		
		if(GUI.Button(r, string.Empty, gs))
		{
		}
		
		// show_score_ani_time holds the show time, so hiding begins 3 seconds after Show_Score,
		// counting the slide-in. Hiding then resets the timestamp, so this test stays false
		// through the 0.25-second slide-out.
		if(Time.time - show_score_ani_time > 3.0f )
		{
			show_score_hiding = true;
			show_score_ani_time = Time.time;
		}
	}
	
	public virtual void OnGUI_FreeCash_Notif()
	{
		if(show_freecash_notif)
		{
			GUIStyle gs = new GUIStyle();
			gs.normal.background = (Texture2D)EltatorUI.GetInstance().real_freecash_notif;
			
			Rect r = EltatorUI.GetInstance().freecash_rect;
			
			if(show_freecash_showing)
			{
				// Progress runs from 0 to 1 over 0.25 seconds; the sine below turns it into an
				// ease-out.
				float percent = (Time.time - show_freecash_ani_time)*4;
				if(percent > 1.0f)
				{
					percent = 1.0f;
					show_freecash_showing = false;
				}
				
				percent = Mathf.Sin(percent*90*Mathf.Deg2Rad);
				
				// Moves y from minus the window height (just above the screen) at 0 to the layout
				// y at 1. E.g. 0.125 s elapsed gives raw 0.5, which the sine turns into 0.707.
				r.y = r.y*percent - EltatorUI.GetInstance().freecash_rect.height* (1-percent);
			}
			else if(show_freecash_hiding)
			{
				float percent = (Time.time - show_freecash_ani_time)*4;
				if(percent > 1.0f)
				{
					percent = 1.0f;
					show_freecash_hiding = false;
					show_freecash_notif = false;
				}
				percent = Mathf.Sin(percent*90*Mathf.Deg2Rad);
				// Slides from the layout y down to Screen.height, off the bottom edge. The last
				// frame also clears the visible flag, so the next OnGUI no longer draws the
				// window.
				r.y = r.y*(1-percent) + Screen.height*percent;
			}
			
			// Window id 2, apart from the score window's 1, so both can be shown at once.
			GUI.Window(2, r, DoFreecashNotif, string.Empty, gs);
		}
	}
	
	public virtual void OnGUI_Score_Window()
	{
		if(show_score_window)
		{
			GUIStyle gs = new GUIStyle();
			gs.normal.background = (Texture2D)EltatorUI.GetInstance().real_score_window;
			
			Rect r = EltatorUI.GetInstance().score_window_rect;
			
			if(show_score_showing)
			{
				float percent = (Time.time - show_score_ani_time)*4;
				if(percent > 1.0f)
				{
					percent = 1.0f;
					show_score_showing = false;
				}
				
				percent = Mathf.Sin(percent*90*Mathf.Deg2Rad);
				
				r.y = r.y*percent - EltatorUI.GetInstance().score_window_rect.height* (1-percent);
			}
			else if(show_score_hiding)
			{
				float percent = (Time.time - show_score_ani_time)*4;
				if(percent > 1.0f)
				{
					percent = 1.0f;
					show_score_hiding = false;
					show_score_window = false;
				}
				percent = Mathf.Sin(percent*90*Mathf.Deg2Rad);
				r.y = r.y*(1-percent) + Screen.height*percent;
			}
			
			GUI.Window(1, r, DoHighScore, string.Empty, gs);
		}
	}
	
	public virtual void OnGUI() {
		
		// The current action's GUI runs before the two pop-up windows on every OnGUI call.
		Action_Base cur_act = (Action_Base)actions[cur_action];
		cur_act.OnGUI();
		
		OnGUI_FreeCash_Notif();
		OnGUI_Score_Window();
	}
	
	public virtual void OnHitCarrot() {
		
		// Hits always go to the trampoline action, whichever action is current.
		Action_Base trampoline_act = (Action_Base)actions[(int)ActionType.Trampoline];
        trampoline_act.OnHitCarrot();
	}
	
	public virtual void OnHitBall() {
        
		Action_Base trampoline_act = (Action_Base)actions[(int)ActionType.Trampoline];
        trampoline_act.OnHitBall();
	}
	
	////////////////////////////////////////////
	
	public virtual void MoveEmotion(float delta) {
		// Emotion is stored on the Normal action, so reads and writes go there even while another
		// action is current.
		Action_Normal normal_act = (Action_Normal)actions[(int)ActionType.Normal];
		normal_act.MoveEmotion(delta);
	}
	
	public virtual float GetEmotion() {
		Action_Normal normal_act = (Action_Normal)actions[(int)ActionType.Normal];
		return normal_act.emotion_factor;
	}
	
	public virtual void SetEmotion(float e) {
		Action_Normal normal_act = (Action_Normal)actions[(int)ActionType.Normal];
		normal_act.emotion_factor = e;
	}

	
	////////////////////////////////////////////
	
	public virtual void PlayAnimation() {
		
		switch(mainani_type) {
			
		case MainAniType.Normal:
			// Shop and PaidShop force the happy stand. Otherwise the Normal action's emotion picks
			// one of three clips, and any other emotion value leaves the animation as it is.
			if( cur_action == (int)ActionType.Shop || cur_action == (int)ActionType.PaidShop ) {
				eltator_animation.CrossFade("happy_stand_01", 0.1f);
			}
			else
			{
				EmotionType emotion_type = action_normal.emotion_type;
				
				if(emotion_type == EmotionType.Normal )
					eltator_animation.CrossFade("normal_stand_01", 0.1f);
				else if(emotion_type == EmotionType.Happy )
					eltator_animation.CrossFade("happy_stand_01", 0.1f);
				else if(emotion_type == EmotionType.Angry )
					eltator_animation.CrossFade("angry_stand_01", 0.1f);
			}
			break;
		
		case MainAniType.Rub:
			// An index below 0.5 picks the first variant, e.g. 0.3 plays body_rub_01 and 0.7 plays
			// body_rub_02.
			if(mainani_variation_index < 0.5f )
				eltator_animation.CrossFade("body_rub_01", 0.1f);
			else
				eltator_animation.CrossFade("body_rub_02", 0.1f);
			
			break;
		
		// EarHold and Dance make no call, leaving whatever clip other code started.
		case MainAniType.EarHold:
			
			break;
		
		case MainAniType.EarHoldIdle:
			// A fade time of 0 switches to the clip at once.
			eltator_animation.CrossFade("ear_hold_idle", 0);
			break;
		
		case MainAniType.EarLiftIdle:
			
			if(mainani_variation_index < 0.5f )
				eltator_animation.CrossFade("ear_lift_idle_02", 0.1f);
			else
				eltator_animation.CrossFade("ear_lift_idle", 0.1f);
			
			break;
		
		case MainAniType.EarHoldRelease:
			eltator_animation.CrossFade("ear_release_idle", 0.05f);
			break;
		
		case MainAniType.EarHear:
			
			eltator_animation.CrossFade("ear_hear", 0.1f);
			
			break;
		
		case MainAniType.Trampoline:
			
			// With no fade time given, CrossFade uses Unity's default fade length.
			eltator_animation.CrossFade("trampoline_jump_idle");
			break;
		
		case MainAniType.Jumprope:
			
			eltator_animation.CrossFade("jumprope_stand_01");
			
			break;
		
		case MainAniType.Dance:
            
			break;
		
		}
	}
	
	////////////////////////////////////////////
	
	public virtual void StartTalking() {
		action_normal.StartTalking();
	}
	
	public virtual void StopTalking() {
		action_normal.StopTalking();
	}
	
	public virtual void StartHearing() {
		action_normal.StartHearing();
	}
	
	public virtual void StopHearing() {
		action_normal.StopHearing();
	}
	
	public virtual void SetTalkMeter(string talk_meter) {
		// The meter arrives as text and is parsed to a float before it is forwarded.
		float meter = UnityBuiltins.parseFloat(talk_meter);
		action_normal.SetTalkMeter(meter);
	}

	
	////////////////////////////////////////////
	public virtual void AllRendererEnable(GameObject target, bool enable) {
		// Toggles the renderer on target and on all its descendants.
		Component[] renderers = target.GetComponentsInChildren(typeof(Renderer));
		  
		if(target.renderer) 
			target.renderer.enabled = enable;
		  
		foreach (var child in renderers) 
			((Renderer)child).enabled = enable;
	}
	
	public virtual void PlayAudioOneShot(EltatorAudioClip audioclip) {
		// A null wrapper returns before any sound, hearing or lock change.
		if(audioclip == null) return;
		
		// On iPhone the clip is not played here; EltatorAudioClip.Init clears clips on that
		// platform.
		if(Application.platform != RuntimePlatform.IPhonePlayer )
			audio.PlayOneShot(audioclip.clip);
		
		// Hearing stops and recording is locked for the clip length plus 0.5 s, e.g. a 2 s clip
		// gives 2.5 s. Init cached the length before any clip was cleared, so the lock also
		// applies on iPhone.
		StopHearing();
		
		// pause record for a while
		VoiceMan.LockRecord(audioclip.length + 0.5f );
	}
	
	public virtual void PlayAudioOneShotDelayed(EltatorAudioClip audio, float wait) {
		StartCoroutine(_PlayAudioOneShotDelayed(audio, wait));
	}
	
	/// <summary>
	/// Waits the given seconds of scaled game time, then plays as PlayAudioOneShot does.
	/// </summary>
	public virtual IEnumerator _PlayAudioOneShotDelayed(EltatorAudioClip audio, float wait) {
		yield return new WaitForSeconds(wait);
		
		PlayAudioOneShot(audio);
	}
	
	public virtual void Object_Carrot() {
		// Each Object_ method calls TryAction on its matching action and does not change
		// cur_action itself.
		Action_Base act = (Action_Base)actions[(int)ActionType.Carrot];
		act.TryAction();
	}
	
	public virtual void Object_Trampoline() {
		Action_Base act = (Action_Base)actions[(int)ActionType.Trampoline];
		act.TryAction();
	}
	
	public virtual void Object_Jumprope() {
		Action_Base act = (Action_Base)actions[(int)ActionType.Jumprope];
		act.TryAction();
	}
	
	public virtual void Object_Dance() {
		Action_Base act = (Action_Base)actions[(int)ActionType.Dance];
		act.TryAction();
	}
	
	public virtual void Object_Random() {
		Action_Base act = (Action_Base)actions[(int)ActionType.Random];
		act.TryAction();
	}
	
	public virtual void Object_Shop() {
		Action_Shop act = (Action_Shop)actions[(int)ActionType.Shop];
		act.TryAction();
	}
	
	public virtual void Object_Moregames() {
		Action_Moregames act = (Action_Moregames)actions[(int)ActionType.Moregames];
		act.TryAction();
	}
	
	public virtual void Object_Help() {
		Action_Help act = (Action_Help)actions[(int)ActionType.Help];
		act.TryAction();
	}
	
	public virtual void Stop_Moregames() {
		// Goes through SetCurAction, so the current action gets its Stop before Normal starts.
		SetCurAction(ActionType.Normal);
	}
	
	public virtual void ShowFreecashNotif(int coins) {
		
		// Calling this again while the window is up restarts the slide-in from above with the new
		// coin count.
		show_freecash_notif = true;
		show_freecash_coins = coins;
		show_freecash_showing = true;
		
		show_freecash_ani_time = Time.time;
	}
	
	public virtual void Show_Score(int score) {
		
		show_score_window = true;
		show_score_score = score;
		show_score_showing = true;
		
		show_score_ani_time = Time.time;
	}
	
	//////////////////////////////////
	// webcall result
	// shop manager
	public virtual void WebCall_For_ShopManager(WebCallDelegate @delegate) {
		// Forwards the web call result to ShopManager unchanged.
		ShopManager.WebCallResult(@delegate);
	}
	
	// user data
	public virtual void WebCall_For_UserData(WebCallDelegate @delegate) {
		UserData.WebCallResult(@delegate);
	}
	
	//////////////////////////////////////////////////////////////
	// called from plugins
	// IAP
	public virtual void IAPModule_Callback(string param) {
		Debug.Log("IAPModule_Callback : " + param);
		ShopManager.IAPModule_Callback(param);
	}
	
	// for shop action
	public virtual void Shop_AlertView_Callback(string param) {
		Action_Shop act = (Action_Shop)actions[(int)ActionType.Shop];
		act.AlertView_Callback(param);
	}
	
	public virtual void AlertView_GameVersion( string param ) {
		UserData.AlertView_GameVersion(param);
	}
	
	// APNS
	public virtual void APNS_Callback(string param) {
		UserData.APNS_Callback(param);
	}
	
	public virtual void AdsPermanentlyHided() {
		UserData.AdsPermanentlyHided();
	}

	
	public virtual void IncreaseCarrot(int delta) {
		 
		 // Each change is saved to PlayerPrefs at once; no upper bound is applied here.
		 carrot_count += delta;
		 PlayerPrefs.SetInt("CarrotCount", carrot_count );
	}
	
	public virtual bool DecreaseCarrot(int delta) {
		 
		 // Refuses without changing anything when there are too few carrots, e.g. 2 carrots with
		 // delta 3 returns false.
		 if(delta > carrot_count) return false;
		 
		 carrot_count -= delta;
		 PlayerPrefs.SetInt("CarrotCount", carrot_count );
		 
		 return true;
	}
	
	////////////////////////////////////////////
	public virtual void IncreaseHungerGauge(float delta) {
		// Capped at 8 and saved. DecreaseHungerGauge floors at 0, so these two methods keep the
		// gauge within 0 to 8.
		hunger_gauge += delta;
		if(hunger_gauge > 8) hunger_gauge = 8;
		
		PlayerPrefs.SetFloat("HungerGauge", hunger_gauge );
	}
	
	public virtual bool DecreaseHungerGauge(float delta) {
		hunger_gauge -= delta;
		if(hunger_gauge < 0) hunger_gauge = 0;
		
		PlayerPrefs.SetFloat("HungerGauge", hunger_gauge );
		
		// Returns true even when the result was clamped to 0.
		return true;
	}
	
	public virtual bool IsHungry() {
		// Hungry at 3 or below, e.g. 3 gives true and 3.5 gives false.
		return !(hunger_gauge > 3);
	}
	
	public virtual void ProcessHungerGauge() {
		// Runs at most once per 10 seconds of game time, and on the first Update because of the -1
		// start value.
		if(last_check_hunger_gauge_time < 0  ||
			Time.time - last_check_hunger_gauge_time > 10 ) {
			
			last_check_hunger_gauge_time = Time.time;
			
			DateTime now = DateTime.Now;
			TimeSpan timedelta = now - process_hunger_gauge_time;
			// Only whole hours count: 2.7 hours lowers the gauge by 2 and moves the mark to now,
			// dropping the leftover 0.7 hour. Under an hour leaves the mark in place so time keeps
			// adding up.
			if(timedelta.TotalHours >= 1) {
			
				Debug.Log("process hunger gauge : " + Mathf.Floor((float)(timedelta.TotalHours)) );
				DecreaseHungerGauge( Mathf.Floor((float)(timedelta.TotalHours)));
				process_hunger_gauge_time = now;
				PlayerPrefs.SetString("ProcessHungerGaugeTime", now.ToString("o") );
			}
		}
	}
	
	public virtual void ProcessRegisterAPNS() {
		// After a successful registration no more attempts are made; until then one is made about
		// once a second with the full URL from WWWUtil.
		if(register_apns) return;
		
		if(Time.time - last_check_register_apns > 1.0f)
		{
			last_check_register_apns = Time.time;
			register_apns = AndroidHelp.TryToRegisterAPNS( (string)WWWUtil.GetInstance().MakeFullURL("/ipet_eltator/RegisterAPNS") );
		}
	}
	
	
	public virtual void Test_Callback(string msg) {
		Debug.Log("Test_Callback : " + msg);
	}
	
	public virtual void Main() {
	
	}
}
