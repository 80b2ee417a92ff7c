/*
 * Drives one spawned carrot. It plays its spawn clip, then idles with randomly timed idle clips
 * until tapped. Once tapped, it flies spinning toward the on-screen carrot button. On arrival it
 * plays a pickup sound, adds one carrot, destroys itself and frees its slot through the spawner
 * given by SetSlot.
 */
using UnityEngine;

public class planted_carrot : MonoBehaviour
{
	public EltatorAudioClip dis_sound;
	public EltatorAudioClip[] increase_sound;
	
	Animation ani;
	float next_idle_time;
	
	bool dis;
	Vector3 dis_pos;
	
	Transform tr;
	
	int slot_index;
	carrot_spawn spawner;
	
	float spawn_end_time;
	
	void Start ()
	{
		ani = animation;
		tr = transform;
		
		ani["pc_idle"].layer = 1;
		ani["pc_spawn"].layer = 1;
		ani["pc_stand"].layer = -1;
		
		next_idle_time = Time.time + Random.Range(1.0f,5.0f);
		dis = false;
		
		Rect carrot_button_rect = EltatorUI.GetInstance().btnCarrot.btn_rect;
		// Screen y is flipped because GUI rects count from the top and screen points from the
		// bottom. A depth of 4 puts the target 4 units in front of the camera.
		dis_pos = Camera.main.ScreenToWorldPoint(new Vector3(carrot_button_rect.x, Screen.height-carrot_button_rect.y, 4));
		
		dis_sound.Init();
		increase_sound[0].Init();
		increase_sound[1].Init();
		
		ani.Stop();
		ani.CrossFadeQueued("pc_spawn",0,QueueMode.PlayNow);
		spawn_end_time = Time.time + ani["pc_spawn"].length;
	}
	
	void Update ()
	{
		// Nothing runs until the spawn clip ends, so taps during the spawn are ignored.
		if(Time.time < spawn_end_time) return;
		ani.CrossFade("pc_stand");
		
		if(dis)
		{
			tr.position = Vector3.MoveTowards(tr.position, dis_pos, 2*Time.deltaTime);
			tr.rotation = tr.rotation * Quaternion.AngleAxis(720*Time.deltaTime,Vector3.forward);
			
			// MoveTowards lands exactly on the target, at 2 units per second, so this equality is
			// eventually reached.
			if(tr.position == dis_pos)
			{
				EltatorControl.GetInstance().PlayAudioOneShot(increase_sound[EtcModule.IntRandom(0,1)]);
				EltatorControl.GetInstance().IncreaseCarrot(1);
				
				Destroy(gameObject);
				
				// Destroy takes effect at the end of the frame, so this call still runs. spawner
				// is set by SetSlot, which SpawnOne calls.
				spawner.Despawn(slot_index);
			}
		}
		else
		{
			// idle
			if(Time.time >= next_idle_time)
			{
				next_idle_time = Time.time + ani["pc_idle"].length + Random.Range(1.0f,5.0f);
				ani.CrossFadeQueued("pc_idle",0.05f,QueueMode.PlayNow);
			}
			
			if(InputModule.TouchDown())
			{
				if(InputModule.touch_start.collider == collider )
				{
					EltatorControl.GetInstance().PlayAudioOneShot(dis_sound);
					dis = true;
				}
			}
		}
	}
	
	void OnEnable()
	{
		next_idle_time = Time.time + Random.Range(1.0f,5.0f);
	}
	
	public void SetSlot(int index,carrot_spawn s)
	{
		slot_index = index;
		spawner = s;
	}
}
