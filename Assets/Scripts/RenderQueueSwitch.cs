/*
 * On Awake, puts this object's material in the given render queue; a negative queue leaves the
 * material unchanged.
 */
using UnityEngine;

[System.Serializable]
public class RenderQueueSwitch :MonoBehaviour
{
	public int queue = -1;
	
	 public void Awake ()
	 {
	 	if (renderer && renderer.material && queue >= 0)
	 	{
	 		renderer.material.renderQueue = queue;
	 	}
	 }
}
