/*
 * Feeds the eased value from InterpFloat into the target camera's orthographic size, and is
 * skipped when no camera is assigned.
 */
using UnityEngine;

[System.Serializable]
public class OrthoCameraFOVInterp : InterpFloat
{
	public Camera target;
	
	 public override void OnChangeValue (float param)
	 {
	 	if(target)
	 	{
	 		target.orthographicSize = param;
	 	}
	 }
}
