/*
 * Drives the two interpolation components that must be on the same object, one for local position
 * and one for local rotation. Awake caches both of them, so MoveTo, RotateTo and Stop must not run
 * before Awake.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(TransformInterpMoveComponentJS))]
[RequireComponent(typeof(TransformInterpRotateComponentJS))]
public class TransformInterpJS : MonoBehaviour
{
	private TransformInterpMoveComponentJS moveComponent;
	
	private TransformInterpRotateComponentJS rotateComponent;
	
	public virtual void MoveTo(Vector3 destinationPosition, float animDuration)
	{
		// No restart happens when a move to the same target with about the same duration is
		// already running. Without this check, calling MoveTo every frame would keep resetting the
		// smoothing velocity to rest.
		if (!this.moveComponent.enabled || this.moveComponent.destinationPosition != destinationPosition || !Mathf.Approximately(this.moveComponent.animDuration, animDuration))
		{
			this.moveComponent.Play(destinationPosition, animDuration);
		}
	}
	
	public virtual void RotateTo(Quaternion destinationRotation, float animDuration)
	{
		// Same check for rotation: without it, each call would restart the slerp at step zero from
		// the current rotation.
		if (!this.rotateComponent.enabled || this.rotateComponent.destinationRotation != destinationRotation || !Mathf.Approximately(this.rotateComponent.animDuration, animDuration))
		{
			this.rotateComponent.Play(destinationRotation, animDuration);
		}
	}
	
	public virtual void Stop()
	{
		this.moveComponent.Stop();
		this.rotateComponent.Stop();
	}
	
	public virtual void Awake()
	{
		this.moveComponent = this.gameObject.GetComponent(typeof(TransformInterpMoveComponentJS)) as TransformInterpMoveComponentJS;
		this.rotateComponent = this.gameObject.GetComponent(typeof(TransformInterpRotateComponentJS)) as TransformInterpRotateComponentJS;
	}
	
	public virtual void Main()
	{
	}
}
