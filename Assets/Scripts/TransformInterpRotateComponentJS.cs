/*
 * Turns the local rotation from its pose at Play toward a target. It smooths a progress value from
 * 0 to 1 with SmoothDamp and slerps by that value. It starts disabled and runs only between Play
 * and completion or Stop.
 */
using System;
using UnityEngine;

[Serializable]
public class TransformInterpRotateComponentJS : MonoBehaviour
{
	public float animDuration;
	
	public Quaternion destinationRotation;
	
	private Quaternion startupRotation;
	
	private float step;
	
	private Transform transformCache;
	
	private float velocity;
	
	public virtual void Awake()
	{
		this.enabled = false;
		this.transformCache = this.transform;
	}
	
	public virtual void Play(Quaternion inDestinationRotation, float inAnimDuration)
	{
		this.enabled = true;
		this.animDuration = inAnimDuration;
		this.destinationRotation = inDestinationRotation;
		// The start pose is captured at Play, so a restart partway through a turn begins from the
		// current rotation.
		this.startupRotation = this.transformCache.localRotation;
		this.step = 0f;
		this.velocity = 0f;
	}
	
	public virtual void Stop()
	{
		this.enabled = false;
	}
	
	public virtual void Update()
	{
		this.step = Mathf.SmoothDamp(this.step, 1f, ref this.velocity, this.animDuration);
		this.transformCache.localRotation = Quaternion.Slerp(this.startupRotation, this.destinationRotation, this.step);
		// Once progress is about 1, the exact target is set, because a slerp just short of 1 would
		// leave a small leftover angle.
		if (Mathf.Approximately(this.step, 1f))
		{
			this.transformCache.localRotation = this.destinationRotation;
			this.enabled = false;
		}
	}
	
	public virtual void Main()
	{
	}
}
