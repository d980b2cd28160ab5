/*
 * Animates a camera's projection matrix from one matrix to another. Play stores both ends and
 * enables the component. Update eases a 0..1 step with SmoothDamp, blends each of the 16 entries
 * linearly and writes the result to target. When the step reaches 1, the component disables
 * itself, applies the orthographic flag and resets the projection, so the camera goes back to
 * computing its own matrix.
 */
using UnityEngine;

[System.Serializable]
public class InterpCameraMatrix : MonoBehaviour
{
	public Camera target;

	private float animDuration;
	private Matrix4x4 beginValue;
	private bool bOrthographic;
	private Matrix4x4 currentValue;
	private Matrix4x4 endValue;
	private float step;
	private float velocity;
	
	 public static Matrix4x4 LerpMatrix (Matrix4x4 from, Matrix4x4 to, float alpha)
	 {
	 		Matrix4x4 result = new Matrix4x4();
	 		for(int i = 0; i < 16; i++)
	 		{
	 			result[i] = Mathf.Lerp(from[i], to[i], alpha);
	 		}
	 	return result;
	 }
	
	 public void Awake () { enabled = false; }
	
	 public Matrix4x4 GetBeginValue () { return beginValue; }
	
	 public Matrix4x4 GetValue () {return currentValue; }
	
	 public Matrix4x4 GetEndValue () {return endValue;}
	
	 public bool IsPlaying () { return enabled;}
	
	 public void Play (Matrix4x4 inBeginValue, Matrix4x4 inEndValue, float inAnimDuration, bool inOrthographic)
	 {
	 	this.enabled = true;
	 	this.animDuration = inAnimDuration;
	 	this.beginValue = inBeginValue;
	 	this.bOrthographic = inOrthographic;
	 	this.currentValue = inBeginValue;
	 	this.endValue = inEndValue;
	 	this.step = 0;
	 	this.velocity = 0;
	 }
	
	 public void Stop () {this.enabled = false;}
	
	 public void Update ()
	 {   
	 	// animDuration is the smoothing time, not an exact end time.
	 	step = Mathf.SmoothDamp(step, 1, ref velocity, animDuration);
	 	currentValue = LerpMatrix(beginValue, endValue, step);
	 	
	 	if(Mathf.Approximately(step, 1))
	 	{
	 		currentValue = endValue;
	 		this.enabled = false;
	 	}
	 	
	 	if(target)
	 	{
	 		target.projectionMatrix = currentValue;
	 		if(!this.enabled)
	 		{   
	 			target.orthographic = bOrthographic;      
	 			target.ResetProjectionMatrix();
	 		}
	 	}
	 }
}
