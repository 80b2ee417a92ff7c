/*
 * Spawns planted carrots inside a box around this object. Start loads the last spawn time from
 * PlayerPrefs and builds five evenly spaced x slots. ProcessSpawn checks every 10 seconds and
 * spawns one carrot per 4.8 hours elapsed, at most five, then saves the new time. Each slot counts
 * its carrots, and planted_carrot calls Despawn to free its slot.
 */
using UnityEngine;

public class carrot_spawn : MonoBehaviour
{
	public GameObject carrot_root;
	public Vector3 center;
	public Vector3 extend;
	 
	Transform tr;
	
	System.DateTime last_spawn_time;
	float check_time;
	
	// Use this for initialization
	void Start ()
	{
		tr = transform;
		
		System.DateTime time = System.DateTime.Now;
		
		// The saved time is read back or seeded with now, and saved at once so the first launch
		// starts the clock. It is saved in the round-trip ("o") format, which reads back the same
		// under any locale.
		last_spawn_time = System.DateTime.Parse(PlayerPrefs.GetString("CarrotSpawnTime",time.ToString()));
		PlayerPrefs.SetString("CarrotSpawnTime", last_spawn_time.ToString("o"));
		Debug.Log("last carrot spawn time : "+last_spawn_time.ToString());
		
		check_time = -1;
		
		pos_list = new float[5];
		
		// The box width 2*extend.x is cut into sixths, and slots sit on the five inner marks.
		// Example: extend.x = 3 gives inter = 1 and slots at -2, -1, 0, 1 and 2 from the centre.
		float inter = (extend.x*2) / 6;
		pos_list[0] = tr.position.x + center.x - extend.x + inter*1;
		pos_list[1] = tr.position.x + center.x - extend.x + inter*2;
		pos_list[2] = tr.position.x + center.x - extend.x + inter*3;
		pos_list[3] = tr.position.x + center.x - extend.x + inter*4;
		pos_list[4] = tr.position.x + center.x - extend.x + inter*5;
		
		occupy_list = new int[5];
		occupy_list[0] = 0;
		occupy_list[1] = 0;
		occupy_list[2] = 0;
		occupy_list[3] = 0;
		occupy_list[4] = 0;
	}
	
	void OnDrawGizmos()
	{
		tr = transform;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(tr.position+center, extend*2);
	}
	
	// Update is called once per frame
	void Update ()
	{
		ProcessSpawn();
	}
	
	public void ProcessSpawn()
	{
		// While the root is inactive, both spawning and the 10-second timer are paused.
		if(!carrot_root.active) return;
		
		// 처음(-1) 또는 일정시간경과(10초)시 스폰시키는지 체크
		if(check_time==-1 || Time.time-check_time > 10)
		{
			check_time = Time.time;
			
			// In the editor, one carrot spawns on every check and the saved time is ignored.
			if(Application.isEditor) 
			{
				SpawnOne();
				return;
			}
			
			System.DateTime now = System.DateTime.Now;
			System.TimeSpan span = now - last_spawn_time;
			
			if(span.TotalHours<=4.8f)
				return;
			
			// Example: 10 hours elapsed gives 10/4.8 = 2.08, floored to 2 carrots. Anything past
			// 24 hours is capped at five.
			int spawn_count = (int)Mathf.Floor((float)(span.TotalHours/4.8f));
			if(spawn_count>5) spawn_count = 5;
			
			// Resetting to now drops the remainder, so the extra 0.4 hours in that example do not
			// carry over.
			last_spawn_time = now;
			PlayerPrefs.SetString("CarrotSpawnTime", now.ToString("o"));
			
			for(int i=0; i<spawn_count; i++)
				SpawnOne();
		}
	}
		
	
	float[] pos_list;
	int[] occupy_list;
	
	public int OccupySlot()
	{
		UnityScript.Lang.Array list = new UnityScript.Lang.Array();
		for(int i=0; i<occupy_list.Length; i++)
		{
			if(occupy_list[i]==0) list.Add(i);
		}
		// When every slot is occupied, a random slot is reused and its count rises above one.
		if(list.length<=0) return EtcModule.IntRandom(0,occupy_list.Length-1);
		
		return (int)list[EtcModule.IntRandom(0,list.length-1)];
	}
	
	public void SpawnOne()
	{
		int index = OccupySlot();
		
		Vector3 pos = tr.position+center;
		// Jitter of a quarter slot width each way keeps neighbours apart, while z spreads over the
		// full box depth.
		pos.x = pos_list[index] + Random.Range(-extend.x*2/6/4, extend.x*2/6/4);
		pos.z += Random.Range(-extend.z, extend.z);
		
		GameObject carrot = (GameObject)Instantiate((GameObject)Resources.Load("Update/planted_carrot",typeof(GameObject)));
		carrot.transform.parent = carrot_root.transform;
		carrot.transform.position = pos;
		carrot.SetActiveRecursively(carrot_root.active);
		
		occupy_list[index] = occupy_list[index]+1;
		
		planted_carrot planted = (planted_carrot)carrot.GetComponent("planted_carrot");
		planted.SetSlot(index,this);
	}
	
	public void Despawn(int index)
	{
		// The count is clamped at zero, so an extra Despawn cannot make it negative.
		occupy_list[index] = occupy_list[index] - 1;
		if(occupy_list[index]<0) occupy_list[index] = 0;
	}
	
}
