/*
 * Tracks one slot that can hold a game object, using two flags. ocupied means a piece sits in the
 * slot. busy means the slot is taken, including by a victory placement that leaves ocupied false.
 * Claiming calls fail if either flag is set, and on success they reparent the object under the
 * slot's parent. freeSlot clears the flags and content and unparents the object.
 */
using System;
using UnityEngine;

[Serializable]
public class baseField : MonoBehaviour
{
	public GameObject slotContent;
	
	public bool ocupied;
	
	public bool busy;
	
	public GameObject winner_prefab;
	
	private GameObject winner_particles;
	
	public virtual bool isOcupied()
	{
		bool result = this.ocupied;
		if (!result)
		{
			result = this.busy;
		}
		return result;
	}
	
	/// <summary>
	/// Returns false and changes nothing if either flag is already set.
	/// </summary>
	public virtual bool ocupySlot(GameObject with)
	{
		bool result;
		if (this.ocupied || this.busy)
		{
			result = false;
		}
		else
		{
			with.transform.parent = this.transform.parent;
			this.slotContent = with;
			this.ocupied = true;
			this.busy = true;
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Sets only busy, so isOcupied still reports true and later claims fail.
	/// </summary>
	public virtual bool victoryMakeBusy(GameObject with)
	{
		bool result;
		if (this.ocupied || this.busy)
		{
			result = false;
		}
		else
		{
			with.transform.parent = this.transform.parent;
			this.slotContent = with;
			this.ocupied = false;
			this.busy = true;
			result = true;
		}
		return result;
	}
	
	public virtual bool freeSlotContaining(GameObject cont)
	{
		bool result;
		if (this.slotContent == cont)
		{
			this.freeSlot();
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	public virtual void freeSlot()
	{
		if (this.slotContent)
		{
			this.slotContent.transform.parent = null;
		}
		this.ocupied = false;
		this.busy = false;
		this.slotContent = null;
		// Winner particles are handed to PrepareToDie rather than being destroyed here.
		if (this.winner_particles)
		{
			(this.winner_particles.GetComponent(typeof(particles_dieOnEnd)) as particles_dieOnEnd).PrepareToDie();
		}
		this.winner_particles = null;
	}
	
	/// <summary>
	/// Content is returned only for ocupied slots, so a slot filled by victoryMakeBusy yields null.
	/// </summary>
	public virtual GameObject GetSlotContent()
	{
		GameObject result;
		if (!this.ocupied)
		{
			result = null;
		}
		else
		{
			result = this.slotContent;
		}
		return result;
	}
	
	public virtual void Main()
	{
	}
}
