/*
 * Runs a jump-rope minigame and a more-games action. JumpropeHelp shows a countdown over cycling
 * help images and sets its end flag when the countdown finishes. Action_Jumprope gets that helper
 * in Start, holds off the rope animation until the helper ends, and treats taps as jumps lasting a
 * fixed time. It counts laps from the rope clip's loop count and ends the game when a lap reaches
 * its check point with no jump active. Action_Moregames switches to its own action outside the
 * editor and locks voice recording while it runs.
 */
using UnityEngine;
using System;

[Serializable]
public class JumpropeHelp
{
    /// <summary>
    /// Init copies one of these arrays into real_help_texture and then clears both fields, so it
    /// can run only once per instance. The chosen array must hold at least one texture, because
    /// Init sizes the layout from element 0.
    /// </summary>
    public Texture []help_texture;
    public Texture []help_texture_hd;

    public Texture []real_help_texture;
    Rect rect;
    float ani_time;
    GUIStyle label_style;
    Rect label_rect;

    bool end;

    public JumpropeHelp()
    {
        rect = new Rect();
        label_style = new GUIStyle();
        label_rect = new Rect();
    }
    public virtual void Init(bool hd_mode)
    {
        if( hd_mode )
        {
            real_help_texture = help_texture_hd;
            // On screens taller than 1024 px the HD image is drawn at twice its size, centred. For
            // example, a 256x128 texture on a 2048x1536 screen becomes 512x256 at (768, 640).
            if( Screen.height > 1024 )
            {
                rect.width = real_help_texture[0].width*2;
                rect.height = real_help_texture[0].height*2;
                rect.x = (Screen.width-rect.width)/2;
                rect.y = (Screen.height-rect.height)/2;
            }
            else
            {
                rect.width = real_help_texture[0].width;
                rect.height = real_help_texture[0].height;
                rect.x = (Screen.width-rect.width)/2;
                rect.y = (Screen.height-rect.height)/2;
            }

            // The label takes the image's width and sits directly below it.
            label_rect = rect;
            label_rect.y += label_rect.height;
        }
        else
        {
            real_help_texture = help_texture;
            rect.width = real_help_texture[0].width;
            rect.height = real_help_texture[0].height;
            rect.x = (Screen.width-rect.width)/2;
            rect.y = (Screen.height-rect.height)/2;

            label_rect = rect;
            label_rect.y += label_rect.height;
        }
        help_texture = null;
        help_texture_hd = null;
        label_style.font = EltatorUI.GetInstance().real_font;
        label_style.normal.textColor = Color.white;
        label_style.alignment = TextAnchor.UpperCenter;
    }

    public virtual bool IsEnd()
    {
        return end;
    }
    
    public virtual void Start()
    {
        ani_time = 0;
        end = false;
    }

    public virtual void Draw()
    {
        // ani_time counts seconds since Start, and the cast floors it because it is never
        // negative. Times 0–1 show "5" and times 4–5 show "1". Times 5–7 show "Ready !", and from
        // 7 seconds cnt is -2, which sets end.
        int cnt = (int)ani_time;
        string text=null;
        cnt = 5-cnt;
        if( cnt < -1 )
        {
            end = true;
        }
        else
        {
            if( cnt < 1 )
                text = "Ready !";
            else
                text = cnt.ToString();
            Rect real_text_rect = label_rect;
            Rect real_rect = rect;

            // Only while cnt is -1 (ani_time 6–7), the text slides down and the image slides up.
            // At 6.5 seconds each has moved half the screen height.
            if( cnt < 0 )
            {
                real_text_rect.y += Screen.height*(ani_time-6);
                real_rect.y -= Screen.height*(ani_time-6);
            }

            UIExtension.DrawShadowLabel(real_text_rect, text, label_style, 2);

            // The animation moves to the next frame every 0.35 s and wraps around. At ani_time 1.0
            // this gives i = 2.
            int i = (int)(ani_time/0.35f);
            i %= real_help_texture.Length;
            GUI.DrawTexture(real_rect, real_help_texture[i]);
            // Time advances only inside Draw, so the countdown moves on only while OnGUI keeps
            // calling it.
            ani_time += Time.deltaTime;
        }
    }
}

[Serializable]
public class Action_Jumprope : Action_Base
{
    JumpropeStep jumprope_step;
    Renderer jumprope_renderer;
    Animation jumprope_animation;
    bool jumprope_jumping;
    float jumprope_jump_end_time;
    /// <summary>
    /// Laps cleared so far, kept as a float and compared with the integer loop count in Update.
    /// </summary>
    float jumprope_check_lap;

    GUIStyle label_style;
    Rect label_rect;
    /// <summary>
    /// Loop position from the previous frame, used to detect when the swipe point is crossed.
    /// </summary>
    float jumprope_last_ani_time;

    JumpropeHelp help;

    int high_score;
    GUIStyle high_score_style;
    Rect high_score_rect;
    public Action_Jumprope()
    {
        label_style = new GUIStyle();
        high_score_style = new GUIStyle();
        high_score_rect = new Rect();
        // The jump clip is on a higher layer than the stand clip, so queued jumps play over the
        // standing loop.
        eltator_animation["jumprope_jump_01"].layer = 1;
        eltator_animation["jumprope_stand_01"].layer = -1;
        jumprope_step = JumpropeStep.None;
        jumprope_animation = eltator_control.object_jumprope.animation;
        jumprope_renderer = GameObject.Find("Mesh1").renderer;
        // The mesh stays hidden until Update starts the rope animation after the countdown.
        jumprope_renderer.enabled = false;
        if( Screen.width > 320 )
        {
            label_style.font = EltatorUI.GetInstance().real_font;
            label_style.alignment = TextAnchor.MiddleCenter;
            if( Screen.height > 1024 )
                label_rect = new Rect(0, 236, Screen.width, 160);
            else
                label_rect = new Rect(0, 118, Screen.width, 80);
            high_score_style.font = EltatorUI.GetInstance().real_price_font;
            high_score_rect = new Rect(10, Screen.height-40, Screen.width, 40);
        }
        else
        {
            label_style.font = EltatorUI.GetInstance().real_font;
            label_style.alignment = TextAnchor.MiddleCenter;
            label_rect = new Rect(0, 74, Screen.width, 40);
            high_score_style.font = EltatorUI.GetInstance().real_price_font;
            high_score_rect = new Rect(5, Screen.height-20, Screen.width, 20);
        }
        Debug.Log(label_style.font);
    }

    public override void TryAction()
    {
        // Only works from Normal or Jumprope, and toggles between them. Leaving Jumprope goes
        // through EndJumprope so the score is saved.
        if( eltator_control.GetCurAction() != (int)ActionType.Normal && eltator_control.GetCurAction() != (int)ActionType.Jumprope )
            return;
        if( eltator_control.GetCurAction() == (int)ActionType.Jumprope )
        {
            EndJumprope();
            eltator_control.SetCurAction(ActionType.Normal);
        }
        else
            eltator_control.SetCurAction(ActionType.Jumprope);
    }

    public virtual void DrawHighScore()
    {
        high_score_style.normal.textColor = Color.white;

        string text;

        text = "HighScore:"+high_score;
        
        UIExtension.DrawShadowLabel(high_score_rect, text, high_score_style, EltatorUI.GetInstance().shadow_offset);
    }
    public override void OnGUI()
    {
        DrawHighScore();
        // help is assigned in Start, so Start must run before OnGUI. The lap counter replaces the
        // countdown once the helper reports it has ended.
        if( help.IsEnd() )
        {
            // The counter colour steps up at 10, 20 and 30 laps.
            if( jumprope_check_lap >= 30 )
                label_style.normal.textColor = Color.red;
            else if( jumprope_check_lap >= 20 )
                label_style.normal.textColor = Color.yellow;
            else if( jumprope_check_lap >= 10 )
                label_style.normal.textColor = Color.green;
            else
                label_style.normal.textColor = Color.white;

            string text = jumprope_check_lap.ToString();
            UIExtension.DrawShadowLabel(label_rect, text, label_style, EltatorUI.GetInstance().shadow_offset);    
        }
        else
        {
            help.Draw();
        }
    }
    public override void Start()
    {
        jumprope_step = JumpropeStep.Loop;
        jumprope_animation.Stop();
        jumprope_jumping = false;
        jumprope_jump_end_time = 0.0f;
        jumprope_check_lap = 0;
        jumprope_last_ani_time = 0;
        Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomOut);
        eltator_control.SetMainAniType(MainAniType.Jumprope, 0);
        // The rope starts at half speed, and Update raises the speed as laps build up.
        jumprope_animation["jumprope"].speed = 0.5f;
        help = EltatorUI.GetInstance().jumprope_help;
        help.Start();
        // Paired with UnlockRecord in Stop.
        VoiceMan.LockRecord(0);
        high_score = EtcModule.GetHighScore("jumprope");
        
        eltator_control.planted_carrot_root.SetActiveRecursively(false);      // No planted carrot
    }
    public override void Stop()
    {
        VoiceMan.UnlockRecord();

        eltator_control.planted_carrot_root.SetActiveRecursively(true);      // planted carrot on
    }

    public virtual void EndJumprope()
    {
        jumprope_step = JumpropeStep.None;
        jumprope_renderer.enabled = false;
        Camera_Effect.GetInstance().SetCameraMode(CameraMode.ZoomIn);
        eltator_control.SetMainAniType(MainAniType.Normal, 0);
        eltator_control.SetCurAction(ActionType.Normal);
        // The high score is saved only when it is strictly beaten. A score is shown only if at
        // least one lap was cleared.
        if( jumprope_check_lap > high_score )
           EtcModule.SaveHighScore("jumprope", (int)jumprope_check_lap);
        if( jumprope_check_lap > 0 )
            eltator_control.Show_Score((int)jumprope_check_lap);

    }
    public override void Update()
    {
        AnimationState state;
        state = jumprope_animation["jumprope"];

        // Initial animation start
        if( help.IsEnd() && !jumprope_animation.isPlaying )
        {
            jumprope_renderer.enabled = true;
            jumprope_animation.Play();
        }
        // Both values come from the clip's own time. With a length of 1.0 and time 2.5,
        // normalize_time is 0.5 and loop_count is 2.
        float normalize_time = (state.time%state.length);
        int loop_count = Mathf.FloorToInt( state.time/state.length );
        // Check about jumping
        if( jumprope_jumping && Time.time >= jumprope_jump_end_time )
            jumprope_jumping = false;

        // While a jump is active, new taps are ignored until the fixed window ends.
        if( !jumprope_jumping )
        {
            if( InputModule.TouchDown() )
            {
                eltator_animation.CrossFadeQueued("jumprope_jump_01", 0.1f, QueueMode.CompleteOthers);
                jumprope_jumping = true;
                jumprope_jump_end_time = Time.time+0.366666675f;
                PlayAudioOneShot(eltator_sound.jumprope_jump);
            }
        }

        // Check about end
        if( normalize_time >= 0.426666677f && jumprope_check_lap == loop_count )
        {
            // No jump is active at the check point, so this counts as a miss. The game ends here,
            // and the early return skips the swipe-sound check.
            if( !jumprope_jumping )
            {
                PlayAudioOneShot(eltator_sound.jumprope_hit);
                eltator_animation.CrossFadeQueued("ear_release_land", 0.1f, QueueMode.CompleteOthers);

                eltator_control.effect_star.ShowEffect(0.5f, eltator_animation["ear_release_land"].length);
                EtcModule.LogAnalyticsEvent("Jumprope_End","{\"count\":"+jumprope_check_lap+"}");

                PlayAudioOneShotDelayed(eltator_sound.eltator_eye_hit[EtcModule.IntRandom(0,1)], 0.1f);
                
                EndJumprope();
                return;
            }
            // Setting the count from loop_count keeps it matched to the clip's loops rather than
            // adding one each time.
            jumprope_check_lap = loop_count+1;
            
            if( jumprope_check_lap >= 10 )
                state.speed = 0.75f;
            if( jumprope_check_lap >= 20 )
                state.speed = 0.9f;
            // From 30 laps the speed is re-rolled on every cleared lap: about a 30% chance of 0.5,
            // otherwise 0.9.
            if( jumprope_check_lap >= 30 )
            {
                if( UnityEngine.Random.Range(0f,1f) >= 0.7f )
                    state.speed = 0.5f;
                else
                    state.speed = 0.9f;
            }
        }

        // Check about sound effect
        if( normalize_time >= 0.4f && jumprope_last_ani_time < 0.4f )
        {
            PlayAudioOneShot(eltator_sound.jumprope_swipe);
        }

        jumprope_last_ani_time = normalize_time;
    }
}

[Serializable]
public class Action_Moregames : Action_Base
{
    public Action_Moregames()
    {
    }

    public override void TryAction()
    {
        // Only works from Normal, and does nothing when running in the editor.
        if( eltator_control.GetCurAction() != (int)ActionType.Normal )
            return;

        if( Application.isEditor )
            return;

        eltator_control.SetCurAction(ActionType.Moregames);
    }

    public override void Start()
    {
        // Recording stays locked until Stop unlocks it.
        Moregames.ShowMoreGames();
        VoiceMan.LockRecord(0);
    }

    public override void Stop()
    {
        VoiceMan.UnlockRecord();
    }
}
