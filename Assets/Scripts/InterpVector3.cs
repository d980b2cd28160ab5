/*
 * Eases a Vector3 toward a target with SmoothDamp and disables itself on arrival; subclasses
 * receive each frame's value through OnChangeValue.
 */
using UnityEngine;

[System.Serializable]
public class InterpVector3 : MonoBehaviour
{
	private float animDuration;
	private Vector3 beginValue;
	private Vector3 endValue;
	private Vector3 velocity;
	
	 public void Awake () { enabled = false; }
	
	 public Vector3 GetEndValue () {return endValue;}
	
	 public Vector3 GetValue () {return beginValue;}
	
	 public virtual void OnChangeValue (Vector3 param) {}
	
	 public void Play (Vector3 inBeginValue, Vector3 inEndValue, float inAnimDuration)
	 {   
	 	// While an animation runs, calling Play again with the same end and duration is ignored,
	 	// so the ease is not restarted.
	 	if(!this.enabled || this.endValue !=  inEndValue || !Mathf.Approximately(this.animDuration, inAnimDuration))
	 	{
	 		this.enabled = true;
	 		this.animDuration = inAnimDuration;
	 		this.beginValue = inBeginValue;
	 		this.endValue = inEndValue;
	 		this.velocity = Vector3.zero;
	 	}
	 }
	
	 public void Stop () {this.enabled = false;}
	
	 public void Update ()
	 {   
	 	beginValue = Vector3.SmoothDamp(beginValue, endValue, ref velocity, animDuration);
	 	// Unity's Vector3 equality allows tiny differences, so this ends once the value is within
	 	// a small distance of the target.
	 	if(beginValue == endValue)
	 	{
	 		beginValue = endValue;
	 		this.enabled = false;
	 	}
	 	OnChangeValue(beginValue);
	 }
}
