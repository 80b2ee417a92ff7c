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
    
	/// <summary>
	/// Returns null until some Camera_Effect has run Start.
	/// </summary>
	public static Camera_Effect GetInstance()
	{
		return instance;
	}
    
	/// <summary>
	/// Casts the boxed argument, so a value that is not a CameraMode throws.
	/// </summary>
	public virtual void SetCameraMode(object cmode)
	{
		camera_mode = (CameraMode)cmode;
	}
    
	public virtual void SetNextCameraMode(object nmode, object remain_time)
	{
		camera_next_mode = (CameraMode)nmode;
		camera_next_mode_remain_time = RuntimeServices.UnboxSingle(remain_time);
	}
    
	/// <summary>
	/// The shake starts at this offset and alternates in sign as it decays. Only iPhone also
	/// vibrates.
	/// </summary>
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
		Vector3 vector = new Vector3(-10.7f, 2.65586f, -0.2588831f);
		Vector3 vector2 = new Vector3(-10.7f, 2.771674f, 0.6182984f);
		Vector3 vector3 = new Vector3(-10.7f, 2.935901f, 2.312433f);
		Vector3 vector4 = default(Vector3);
		// The step covers the ZoomIn-to-ZoomOut distance (about 0.885) in 1/8 s, which is about
		// 7.1 units/s.
		float num = Time.deltaTime * (vector2 - vector).magnitude * 8;
		switch (camera_mode)
		{
		case CameraMode.ZoomIn:
			if (!(camera_pos != vector))
			{
				break;
			}
			vector4 = vector - camera_pos;
			// Snaps onto the target when within one step, so the camera never overshoots.
			if (vector4.magnitude < num)
			{
				camera_pos = vector;
			}
			else
			{
				camera_pos += vector4 * num / vector4.magnitude;
			}
			break;
		case CameraMode.ZoomOut:
			if (!(camera_pos != vector2))
			{
				break;
			}
			vector4 = vector2 - camera_pos;
			if (vector4.magnitude < num)
			{
				camera_pos = vector2;
			}
			else
			{
				camera_pos += vector4 * num / vector4.magnitude;
			}
			break;
		case CameraMode.ZoomOut2:
			if (!(camera_pos != vector3))
			{
				break;
			}
			vector4 = vector3 - camera_pos;
			if (vector4.magnitude < num)
			{
				camera_pos = vector3;
			}
			else
			{
				camera_pos += vector4 * num / vector4.magnitude;
			}
			break;
		}
		// The shake offset below goes on top of camera_pos and is never stored in it, so it cannot
		// accumulate.
		transform.position = camera_pos;
		if (camera_shake != Vector3.zero)
		{
			float num3;
			if (Time.time - camera_shake_time > 0.05f)
			{
				float num2 = Time.time - camera_shake_time;
				camera_shake_time = Time.time;
				// Each flip scales the shake by 1 - 4*elapsed. Example: 0.05 s gives 0.8, and 0.25
				// s or more stops it.
				num3 = 1f - num2 * 4f;
				if (num3 < 0)
				{
					num3 = 0;
				}
				camera_shake = -camera_shake * num3;
				if (camera_shake.magnitude < 0.001f)
				{
					camera_shake = Vector3.zero;
				}
			}
			transform.position = transform.position + camera_shake;
		}
		// A queued mode with zero or negative remaining time never switches in.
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
