/*
 * Fades the renderers found under this object in Awake, and scales a child projector, between the
 * ends of opacityRange. FadeIn and FadeOut set the start value, call a virtual begin hook and
 * start the FadeUpdate coroutine. That coroutine steps opacity each frame and calls the matching
 * end hook once the value reaches either end. ApplyOpacity writes the value as material alpha and
 * scales the projector from the size it had in Awake.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FadeComponent : MonoBehaviour
{
	 public float fadeDuration = 1.0f;
	 public Vector2 opacityRange = new Vector2(0, 1);
	
	 private float opacity;
	 private Projector projector;
	 private float projectorStartupSize;
	 private Renderer[] rendererCache;

	 public void Awake ()
	 {
	 	Component[] tempRenderCache = GetComponentsInChildren(typeof(Renderer));
        rendererCache = new Renderer[tempRenderCache.Length];
        for(int i = 0; i < tempRenderCache.Length; i++)
        {
        	rendererCache[i] = tempRenderCache[i] as Renderer;
        } 

	 	projector = GetComponentInChildren(typeof(Projector)) as Projector;
	 	if(projector)
	 	{
	 		projectorStartupSize = projector.orthographicSize;
	 	}
	 }
	
	 public void FadeIn ()
	 {
	 	opacity = opacityRange.x; 
	 	OnFadeInBegin();
	 	StartCoroutine(FadeUpdate(1));
	 }
	
	 public void FadeOut ()
	 {
		opacity = opacityRange.y;
		OnFadeOutBegin();
	 	StartCoroutine(FadeUpdate(-1));
	 }
	
	 public IEnumerator FadeUpdate (float direction)
	 {
	 	while(true)
	 	{
	 		// Example: with range 0..1 and fadeDuration 1, a 60 fps frame moves opacity by about
	 		// 0.0167, so a full fade lasts about one second.
	 		opacity += (opacityRange.y - opacityRange.x) * direction * Time.deltaTime/ fadeDuration;
	 		ApplyOpacity(opacity);
	 		yield return new WaitForEndOfFrame();
	 		if(opacity <= opacityRange.x || opacity >= opacityRange.y)
	 		{
	 			break ;
	 		}
	 	} 
	 	opacity = Mathf.Clamp(opacity, opacityRange.x, opacityRange.y);
	 	ApplyOpacity(opacity);

	 	if(direction < 0)
	 	{
	 		OnFadeOutEnd();
	 	}
	 	else 
	 	{
	 		OnFadeInEnd();
	 	}
	 }
	 
	 public void InstantHide()
	 {
	 	opacity = opacityRange.x;
	 	ApplyOpacity(opacity);
	 }
	
	 public void InstantShow()
	 {
		opacity = opacityRange.y;
	 	ApplyOpacity(opacity);
	 }
	
	 public virtual void OnFadeInBegin() {}
	
	 public virtual void OnFadeInEnd() {}
	
	 public virtual void OnFadeOutBegin() {}
	
	 public virtual void OnFadeOutEnd() {}
	
	 public void OnDestroy()
	 {
	 	foreach(Renderer renderer in rendererCache)
	 	{
	 	DestroyImmediate(renderer.material);
	 	}
	 }
	
	 private void ApplyOpacity(float inOpacity)
	 {     
	 	// Alpha is clamped to 0..1, and the same value scales the projector, so 0 collapses it and
	 	// 1 restores its starting size.
	 	float opacity = Mathf.Clamp01(inOpacity);        
	 	foreach(Renderer renderer in rendererCache)
	 	{
		 	Color color = renderer.material.color;
		 	color.a = opacity;
		 	renderer.material.color = color;
	 	}
		if(projector)
		{
		 	projector.orthographicSize = projectorStartupSize * opacity;
		}
	 }
}
