/*
 * Drives a light's intensity with the eased value from InterpFloat, and does nothing when no light
 * is set.
 */
using UnityEngine;

[System.Serializable]
public class LightIntensityInterp : InterpFloat
{
	public Light target;
	
	 public override void OnChangeValue (float param)
	 {
	 	if(target)
	 	{
	 		target.intensity = param;
	 	}
	 }
}
