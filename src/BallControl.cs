/*
 * Controls a thrown ball that removes its GameObject after time_out seconds, 3 by default.
 * Touching the body or head collider sends OnHitBall without destroying the ball, so repeat
 * contacts can send it again.
 */
using System;
using UnityEngine;

[Serializable]
public class BallControl : MonoBehaviour
{
	public float time_out;
	public Collider body_collider;
	public Collider head_collider;
	public GameObject eltator;
    
	public BallControl() : base()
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
			eltator.SendMessage("OnHitBall");
		}
	}
}
