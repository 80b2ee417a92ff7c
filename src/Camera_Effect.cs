/*
 * Moves the camera between three fixed zoom positions, adds a decaying shake and can switch zoom
 * mode after a delay. Start records the position and registers the instance GetInstance returns,
 * so callers get null before it runs. Each Update steps camera_pos toward the current mode's
 * target. It then adds the shake to the transform only, so the shake never builds up in
 * camera_pos, and counts down any pending mode.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Camera_Effect : MonoBehaviour
{
	private CameraMode camera_mode;
	private CameraMode camera_next_mode;
	private float camera_next_mode_remain_time;
	private Vector3 camera_pos;
	[NonSerialized]
	private static Camera_Effect instance;
	private Vector3 camera_shake;
	private float camera_shake_time;
    
	public static Camera_Effect GetInstance()
	{
		return instance;
	}
    
	public virtual void SetCameraMode(object cmode)
	{
		camera_mode = (CameraMode)cmode;
	}
    
	public virtual void SetNextCameraMode(object nmode, object remain_time)
	{
		camera_next_mode = (CameraMode)nmode;
		camera_next_mode_remain_time = RuntimeServices.UnboxSingle(remain_time);
	}
    
	public virtual void StartShake(object power)
	{
		camera_shake = (Vector3)power;
		camera_shake_time = Time.time;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Handheld.Vibrate();
		}
	}
    
	public virtual void Start()
	{
		camera_mode = CameraMode.ZoomIn;
		camera_next_mode = CameraMode.None;
		camera_next_mode_remain_time = 0;
		camera_pos = transform.position;
		camera_shake = Vector3.zero;
		camera_shake_time = 0;
		instance = this;
	}
    
	public virtual void Update()
	{
		Vector3 zoom_in_pos = new Vector3(-10.7f, 2.65586f, -0.2588831f);
		Vector3 zoom_out_pos = new Vector3(-10.7f, 2.771674f, 0.6182984f);
		Vector3 zoom_out2_pos = new Vector3(-10.7f, 2.935901f, 2.312433f);
		Vector3 to_target = default(Vector3);
		// The speed is eight times the zoom-in to zoom-out distance (about 0.885) per second,
		// about 7.1 units/s. Going from zoom-in to ZoomOut2, about 2.59 units, takes about 0.37 s.
		float step = Time.deltaTime * (zoom_out_pos - zoom_in_pos).magnitude * 8;
		switch (camera_mode)
		{
		case CameraMode.ZoomIn:
			if (!(camera_pos != zoom_in_pos))
			{
				break;
			}
			to_target = zoom_in_pos - camera_pos;
			if (to_target.magnitude < step)
			{
				camera_pos = zoom_in_pos;
			}
			else
			{
				camera_pos += to_target * step / to_target.magnitude;
			}
			break;
		case CameraMode.ZoomOut:
			if (!(camera_pos != zoom_out_pos))
			{
				break;
			}
			to_target = zoom_out_pos - camera_pos;
			if (to_target.magnitude < step)
			{
				camera_pos = zoom_out_pos;
			}
			else
			{
				camera_pos += to_target * step / to_target.magnitude;
			}
			break;
		case CameraMode.ZoomOut2:
			if (!(camera_pos != zoom_out2_pos))
			{
				break;
			}
			to_target = zoom_out2_pos - camera_pos;
			if (to_target.magnitude < step)
			{
				camera_pos = zoom_out2_pos;
			}
			else
			{
				camera_pos += to_target * step / to_target.magnitude;
			}
			break;
		}
		transform.position = camera_pos;
		// Every 0.05 s the shake flips direction and shrinks by 1 - 4 * elapsed: after 0.06 s,
		// (0.1, 0, 0) becomes (-0.076, 0, 0). It is cleared once shorter than 0.001.
		if (camera_shake != Vector3.zero)
		{
			float decay;
			if (Time.time - camera_shake_time > 0.05f)
			{
				float elapsed = Time.time - camera_shake_time;
				camera_shake_time = Time.time;
				decay = 1f - elapsed * 4f;
				if (decay < 0)
				{
					decay = 0;
				}
				camera_shake = -camera_shake * decay;
				if (camera_shake.magnitude < 0.001f)
				{
					camera_shake = Vector3.zero;
				}
			}
			transform.position = transform.position + camera_shake;
		}
		// A pending mode set with a remain time of zero or less is never applied.
		if (!(camera_next_mode != CameraMode.None) || !(camera_next_mode_remain_time > 0))
		{
			return;
		}
		camera_next_mode_remain_time -= Time.deltaTime;
		if (!(camera_next_mode_remain_time > 0))
		{
			camera_next_mode_remain_time = 0;
			camera_mode = camera_next_mode;
			camera_next_mode = CameraMode.None;
		}
	}
}
