/*
 * Wraps an AudioClip; Init caches its name and length, then drops the clip reference on iPhone.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable()]
public class EltatorAudioClip
{
	public AudioClip clip;
	public string name;
	public float length;
	
	public virtual void Init() {
		name = clip.name;
		length = clip.length;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer )
			clip = null;
	}
}
