/*
 * Eases a float toward a target with SmoothDamp and disables itself on arrival; subclasses receive
 * each frame's value through OnChangeValue.
 */
using UnityEngine;

[System.Serializable]
public class InterpFloat :MonoBehaviour
{
	private float animDuration;
	private float beginValue;
	private float endValue;
	private float velocity;
	
	 public void Awake () { enabled = false; }
	
	 public float GetEndValue () {return endValue;}
	
	 public float GetValue () {return beginValue;}
	
	 public virtual void OnChangeValue (float param) {}
	
	 public void Play (float inBeginValue, float inEndValue, float inAnimDuration)
	 {   
	 	// While an animation runs, calling Play again with the same end and duration is ignored,
	 	// so repeated calls don't restart the ease from inBeginValue.
	 	if(!this.enabled || !Mathf.Approximately(this.endValue,inEndValue) || !Mathf.Approximately(this.animDuration, inAnimDuration))
	 	{
	 		this.enabled = true;
	 		this.animDuration = inAnimDuration;
	 		this.beginValue = inBeginValue;
	 		this.endValue = inEndValue;
	 		this.velocity = 0;
	 	}
	 }
	
	 public void Stop () {this.enabled = false;}
	
	 public void Update ()
	 {   
	 	// beginValue doubles as the current value, which is what GetValue returns.
	 	beginValue = Mathf.SmoothDamp(beginValue, endValue, ref velocity, animDuration);
	 	if(Mathf.Approximately(beginValue, endValue))
	 	{
	 		beginValue = endValue;
	 		this.enabled = false;
	 	}
	 	OnChangeValue(beginValue);
	 }
}
