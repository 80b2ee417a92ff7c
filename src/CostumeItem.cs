/*
 * Describes one costume piece by the slots it occupies and the materials it applies; two items
 * clash when they share any occupied slot.
 */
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
	/// Compares every slot pair, so an item never clashes with itself, and an empty slot list on
	/// either side means no clash.
	/// </summary>
	public virtual bool IsOverlapped(CostumeItem item)
	{
		if (item == this)
		{
			return false;
		}
		int i = 0;
		while (i < occupy_slots.Length)
		{
			OccupySlotType oa = occupy_slots[i];
			int j = 0;
			while (j < item.occupy_slots.Length)
			{
				OccupySlotType ob = item.occupy_slots[j];
				if (oa == ob)
				{
					return true;
				}
				j++;
			}
			i++;
		}
		return false;
	}
}
