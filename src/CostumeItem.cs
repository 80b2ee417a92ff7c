using System;
using UnityEngine;

[Serializable]
public class MaterialTargets
{
	public GameObject target;
	public Material material;
}

[Serializable]
public class CostumeItem : MonoBehaviour
{
	public string costume_name;
	public bool base_item;
	public OccupySlotType[] occupy_slots;
	public bool skin_material;
	public MaterialTargets[] skin_targets;
    
	public CostumeItem() : base()
	{
	}
    
	public virtual void Start()
	{
	}
    
	public virtual void Update()
	{
	}
    
	/// <summary>
	/// Two items conflict when they share any slot. An item never conflicts with itself, and an
	/// item with no slots never conflicts.
	/// </summary>
	public virtual bool IsOverlapped(CostumeItem item)
	{
		if (item == this)
		{
			return false;
		}
		OccupySlotType[] array = occupy_slots;
		int num = 0;
		int num2 = array.Length;
		while (num < num2)
		{
			OccupySlotType oa = array[num];
			OccupySlotType[] array2 = item.occupy_slots;
			int num3 = 0;
			int num4 = array2.Length;
			while (num3 < num4)
			{
				OccupySlotType ob = array2[num3];
				if (oa == ob)
				{
					return true;
				}
				num3++;
			}
			num++;
		}
		return false;
	}
}
