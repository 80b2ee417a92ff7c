/*
 * Turns input into per-frame touch samples: the mouse in the OS X editor, or the first finger on
 * iPhone or Android. Each sample is raycast into the scene through the main camera. TouchDown,
 * TouchMove and TouchUp each poll the current input state and, when their phase holds, fill the
 * matching static TouchData. TouchDown restarts the shared history that TouchMove appends to and
 * CollapseMoveDiff reads. On other platforms they report no touch.
 */
using UnityEngine;

[System.Serializable]
public class InputModule
{
	[System.NonSerialized]
	static public TouchData touch_start;

	[System.NonSerialized]
	static public TouchData touch_move;

	[System.NonSerialized]
	static public TouchData touch_end;

	[System.NonSerialized]
	static public UnityScript.Lang.Array touch_last_array = new  UnityScript.Lang.Array();

	static public Vector3 GetTouchPos ()
	{
		if (Application.platform == RuntimePlatform.OSXEditor) {
			return Input.mousePosition;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Vector3 temp;
			temp = Input.GetTouch (0).position;
			return temp;
		}

		return Vector3.zero;

	}


	static public bool TouchDown ()
	{
		bool down= false;
		if (Application.platform == RuntimePlatform.OSXEditor) {
			down= Input.GetButtonDown ("Fire1");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				down = (Input.GetTouch (0).phase == TouchPhase.Began);
			}
		}

		if (!down) {
			return false;
		}

		touch_start = new  TouchData ();
		touch_start.pos = GetTouchPos ();			
		touch_start.collider = HitCollider (touch_start.pos);	
		touch_start.time = Time.time;
		// Clearing here keeps samples from an earlier gesture out of CollapseMoveDiff.
		touch_last_array.Clear ();
		touch_last_array.Add (touch_start);

		return true;

	}

	static public bool TouchUp ()
	{
		bool up = false;
		if (Application.platform == RuntimePlatform.OSXEditor) {
			up = Input.GetButtonUp ("Fire1");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				up = (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled);
			}
		}


		if (!up) {
			return false;
		}

		touch_end = new  TouchData ();
		touch_end.pos = GetTouchPos ();
		touch_end.collider = HitCollider (touch_end.pos);
		touch_end.time = Time.time;

		return true;
	}

	static public bool TouchMove ()
	{
		bool moved= false;
		if (Application.platform == RuntimePlatform.OSXEditor) {
			// GetButton stays true while the button is held, so in the editor this also fires on
			// the press frame.
			moved= Input.GetButton ("Fire1");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				moved = (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (0).phase == TouchPhase.Stationary);
			}
		}

		if (!moved) {
			return false;
		}

		touch_move = new  TouchData ();
		touch_move.pos = GetTouchPos ();
		touch_move.collider = HitCollider (touch_move.pos);
		touch_move.time = Time.time;
		// Dropping the oldest only when over 10 lets the list reach 11 after the add.
		if (touch_last_array.Count > 10) {
			touch_last_array.RemoveAt (0);
		}	
					
		touch_last_array.Add (touch_move);
		return true;

	}

	/// <summary>
	/// Walks the history from newest to oldest while samples lie within max_time of touch_now,
	/// summing each step's displacement. The sum telescopes to touch_now.pos minus the oldest
	/// sample reached. Example: samples at times 1.0, 1.1 and 1.2 with x 0, 5 and 9, touch_now at
	/// 1.2 with x 9, and max_time 0.15 add 0, then 4, then stop, returning (4,0,0).
	/// </summary>
	virtual public Vector3 CollapseMoveDiff (object max_time, object touch_now)
	{
		Vector3 r = Vector3.zero;
		Vector3 v = Vector3.zero;
		if (touch_last_array.Count < 2) {
			return r;
		}
		TouchData t_now = (TouchData)touch_now;
		TouchData t_new = (TouchData)touch_now;
		float t_max = System.Convert.ToSingle (max_time);
		for (int i = touch_last_array.Count - 1; i >=0; i--) {
			TouchData t_last = (TouchData)touch_last_array [i];
			if (t_now.time - t_last.time >t_max) {
				break;
			}

			v = v + (t_new.pos - t_last.pos);
			t_new = t_last;
		}

		return v;

	}


	static public Vector3 GetAccel ()
	{
		Vector3 accel = Vector3.zero;
		// The c<1 bound reads only the first acceleration event of the frame, and a frame with no
		// events gives zero.
		for (int c = 0; c < Input.accelerationEventCount &&(c<1); c++) {
			var acc = Input.GetAccelerationEvent (c);
			accel = accel + acc.acceleration;
		}

		return accel;

	}
	
	static public Collider HitCollider (Vector3 pos)
	{
		RaycastHit hit = new RaycastHit ();
		// The ray reaches at most 100 units, and a miss gives null.
		if (Physics.Raycast (Camera.main.ScreenPointToRay (pos), out hit, 100)) {
			return (hit.collider != null) ? hit.collider : null;
		}
		return null;
	}
	
	
	static public float HitDepth (Vector3 pos)
	{
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast (Camera.main.ScreenPointToRay (pos), out hit, 100)) {
				// A miss gives 0, the same value as a hit at zero distance.
				return (hit.collider != null) ?hit.distance : 0;
		}
			return 0;
	}
}
