/*
 * Shows this object for a set time. ShowEffect turns its renderers on and restarts its animation,
 * at once or after dt seconds. The duration counts only after that, so ShowEffect(0.5, 1) shows
 * the object from 0.5 s to 1.5 s before turning the renderers off.
 */
using System;
using UnityEngine;

[Serializable]
public class Effect_Crash : MonoBehaviour
{
	private float remain_time;
	private float delay_time;
    
	public Effect_Crash() : base()
	{
	}
    
	public virtual void ShowEffect(float dt, float dur)
	{
		remain_time = dur;
		delay_time = dt;
		if (!(delay_time > 0))
		{
			EltatorControl.GetInstance().AllRendererEnable(gameObject, true);
			animation.Stop();
			animation.Play();
		}
	}
    
	public virtual void Update()
	{
		if (delay_time > 0)
		{
			delay_time -= Time.deltaTime;
			if (!(delay_time > 0))
			{
				EltatorControl.GetInstance().AllRendererEnable(gameObject, true);
				animation.Stop();
				animation.Play();
			}
		}
		else
		{
			if (!(remain_time > 0))
			{
				return;
			}
			remain_time -= Time.deltaTime;
			if (!(remain_time > 0))
			{
				EltatorControl.GetInstance().AllRendererEnable(gameObject, false);
			}
		}
	}
}
