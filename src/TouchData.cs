/*
 * One input sample: screen position, collider under it, and Time.time.
 */
using UnityEngine;

[System.Serializable]
public class TouchData
{
	public Vector3 pos;
	public Collider collider;
	public float time;
}
