/*
 * Plays a repeating pulse on Target. After a pause, Target grows by ScaleFactor per second up to
 * MaxScale above its initial scale while fading out, then hides and starts over. Setting
 * bIsParentFadingOut stops that reset, so Target stays at full size and transparent.
 */
using UnityEngine;

[System.Serializable]
public class SelectorAnimation :MonoBehaviour
{
	public float AnimPause;
	public float AnimTimeOffset;
	public float MaxScale;
	public float ScaleFactor;
	public GameObject Target;
	
	[HideInInspector] public bool bIsParentFadingOut;
	
	private Transform cachedTransform;
	private float currentScale;
	private Vector3 initialScale;
	private Material mainMaterial;
	private float pauseTime;
	
	 public void Awake ()
	 {
		cachedTransform = Target.transform;
		initialScale = cachedTransform.localScale;
		if(Target.renderer && Target.renderer.material)
		{
			mainMaterial = Target.renderer.material;
		}
	 }
	
	public void OnDestroy()
	{
		if(mainMaterial)DestroyImmediate(mainMaterial);
	}
	
	 public void OnEnable ()
	 {
	 	currentScale = 0;
	 	// AnimTimeOffset pre-fills the first pause; with AnimPause 2 and an offset of 0.5, the
	 	// first pulse starts after 1 second.
	 	pauseTime = AnimPause * AnimTimeOffset;
	 	SetOpacity(0);
	 	bIsParentFadingOut = false;
	 }
	
	 public void Update ()
	 {
	 	// Unscaled time is used, so the pulse keeps its speed when the game is slowed and stops
	 	// when time is paused.
	 	float deltaTime = Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale;
	 	
	 	pauseTime += deltaTime;
	 	if(pauseTime >= AnimPause)
	 	{
	 		currentScale += deltaTime * ScaleFactor;
	 		float clampedScale = Mathf.Clamp (currentScale, 0, MaxScale);
	 		Vector3 newScale = (new Vector3(clampedScale,clampedScale,clampedScale) + initialScale);
	 		cachedTransform.localScale = newScale;
	 		// Example: with MaxScale 2 and clampedScale 1, alpha is 0.5.
	 		if(!Mathf.Approximately(MaxScale, 0))SetOpacity(1.0f - (clampedScale / MaxScale));
	 		if(currentScale >= MaxScale && !bIsParentFadingOut)
	 		{
		 		Target.SetActive(false);
		 		currentScale = 0;
		 		pauseTime = 0;
		 	}
		 	else Target.SetActive(true);
	 	}
	 }
	
	 private void SetOpacity (float value)
	 {
	 	if (mainMaterial)
	 	{
	 		Color color = mainMaterial.color;
	 		color.a = value;
	 		mainMaterial.color = color;
	 	}
	 }
}
