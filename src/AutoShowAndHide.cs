/*
 * Keeps the renderer on while a countdown set by SetRemainTime runs, then turns it off and removes
 * only this component, leaving the object hidden.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AutoShowAndHide : MonoBehaviour
{
	private float remainTime;
    
	public AutoShowAndHide() : base()
	{
	}
    
	public virtual void SetRemainTime(object time_r)
	{
		remainTime = RuntimeServices.UnboxSingle(time_r);
	}
    
	public virtual void Update()
	{
		remainTime -= Time.deltaTime;
		if (!(remainTime > 0))
		{
			renderer.enabled = false;
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			renderer.enabled = true;
		}
	}
}
