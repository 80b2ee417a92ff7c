/*
 * Base class for the character's actions. The constructor caches the singleton controller and that
 * object's animation, transform and rigidbody. Subclasses override the empty lifecycle, hit and
 * drawing hooks, and play sounds through the controller.
 */
using UnityEngine;

public class Action_Base 
{
	public EltatorControl eltator_control;
	public Animation eltator_animation;
	public Transform eltator_transform;
	public Rigidbody eltator_rigidbody;

	/// <summary>
	/// Static and shared by every action, and never assigned here. It must be set before any
	/// subclass plays a sound through it.
	/// </summary>
	static public EltatorSound eltator_sound;
	
	public Action_Base ()
	{
		eltator_control = EltatorControl.GetInstance();
		
		// Without a EltatorControl instance these stay null and subclasses that touch them will
		// throw.
		if(eltator_control)
		{
			eltator_animation = EltatorControl.GetInstance().gameObject.animation;
			eltator_transform = EltatorControl.GetInstance().gameObject.transform;
			eltator_rigidbody = EltatorControl.GetInstance().gameObject.rigidbody;
		}
	}
	
	public virtual void TryAction() {}
	public virtual void Start() { }
	public virtual void Stop() { }
	
	public virtual void Update() {}
	
	public virtual void OnHitBall() {}
	public virtual void OnHitCarrot() {}
	
	public virtual void OnGUI() {}
	public virtual void OnPostRender() {}

	public virtual void PlayAudioOneShot(EltatorAudioClip audio)
	{
		 EltatorControl.GetInstance().PlayAudioOneShot(audio);
	}
	
	/// <summary>
	/// The wait argument must box a float. Unboxing a boxed double or int throws, so callers pass
	/// float expressions such as 34.0f/60.0f.
	/// </summary>
	public virtual void PlayAudioOneShotDelayed(EltatorAudioClip audio, object wait)
	{
		EltatorControl.GetInstance().PlayAudioOneShotDelayed(audio, (float)wait );
	}
}
