/*
 * Applies the eased vector from InterpVector3 as the target's local scale whenever a target is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class ScaleInterp : InterpVector3
{
	public Transform target;
	
	 public override void OnChangeValue (Vector3 param)
	 {
	 	if(target)
	 	{
	 		target.localScale = param;
	 	}
	 }
}
