/*
 * Controls a thrown carrot. It removes its GameObject after time_out seconds, 3 by default. It
 * also removes it on first touching the body or head collider, after sending OnHitCarrot to the
 * eltator object.
 */
using System;
using UnityEngine;

[Serializable]
public class BallCarrotControl : MonoBehaviour
{
	public float time_out;
	public Collider body_collider;
	public Collider head_collider;
	public GameObject eltator;
    
	public BallCarrotControl() : base()
	{
		time_out = 3;
	}
    
	public virtual void Start()
	{
	}
    
	public virtual void Update()
	{
		time_out -= Time.deltaTime;
		if (!(time_out >= 0))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
    
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.collider == body_collider || collision.collider == head_collider)
		{
			eltator.SendMessage("OnHitCarrot");
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
