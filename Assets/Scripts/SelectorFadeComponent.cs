/*
 * When a fade-out ends, freezes the selector pulse through bIsParentFadingOut and deactivates
 * target.
 */
using UnityEngine;

[System.Serializable]
public class SelectorFadeComponent :FadeComponent
{
	public SelectorAnimation selectorAnimator;
	public GameObject target;
	
	 public override void OnFadeOutEnd ()
	 {
	 	if(selectorAnimator) selectorAnimator.bIsParentFadingOut = true;
	 	if(target) target.SetActive(false);
	 }
}
