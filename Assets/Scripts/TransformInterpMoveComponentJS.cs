/*
 * Eases the local position toward a target with SmoothDamp and runs only while enabled. Play
 * enables it and clears the velocity, and Update disables it on arrival.
 */
using System;
using UnityEngine;

[Serializable]
public class TransformInterpMoveComponentJS : MonoBehaviour
{
	public float animDuration;
	
	public Vector3 destinationPosition;
	
	private Transform transformCache;
	
	private Vector3 velocity;
	
	public virtual void Awake()
	{
		// Starts idle until Play is called.
		this.enabled = false;
		this.transformCache = this.transform;
	}
	
	public virtual void Play(Vector3 inDestinationPosition, float inAnimDuration)
	{
		this.enabled = true;
		this.animDuration = inAnimDuration;
		this.destinationPosition = inDestinationPosition;
		this.velocity = Vector3.zero;
	}
	
	public virtual void Stop()
	{
		this.enabled = false;
	}
	
	public virtual void Update()
	{
		this.transformCache.localPosition = Vector3.SmoothDamp(this.transformCache.localPosition, this.destinationPosition, ref this.velocity, this.animDuration);
		// Vector3 equality is approximate, so motion ends once the position is within a tiny
		// distance of the target.
		if (this.transformCache.localPosition == this.destinationPosition)
		{
			this.enabled = false;
		}
	}
	
	public virtual void Main()
	{
	}
}
