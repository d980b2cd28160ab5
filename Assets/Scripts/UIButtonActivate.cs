/*
 * On click, sets the target's active flag to state and shows the label only when state is false.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public UILabel text;
	public bool state = true;

	void OnClick ()
	{
		// Without a target, a click leaves the label untouched too.
		if (target != null)
		{
			NGUITools.SetActive(target, this.state);
			if(text !=null)
			{
				if(state)
					text.enabled = false;
				
				else
					text.enabled = true;
			}
			
		}
	}
}
