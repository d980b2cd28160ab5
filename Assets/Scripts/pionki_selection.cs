/*
 * Tracks one pawn's selection highlight: a selector object attached to the pawn, and an arrow arc
 * whose reveal is driven by a small state machine. StartEmiter switches the highlight on or off.
 * Update advances the arc in real time. After its wait, an arc hides and restarts the next active
 * entry in the manager's selectors array, so the arcs play one after another. Init must run first
 * to capture the child's scale and the manager.
 */
using UnityEngine;

[System.Serializable]
public class pionki_selection {
	
	
	
	public pionekContainer pionek;
	public GameObject selector;
	public GameObject selectorChild;
	public int atTarget;
	public float scaleFactor;
	public board_field targetField;
	public bool bIsActive;
	public Material lineMaterial;
	[System.NonSerialized]
	private static Vector3 selectorOffset = new Vector3(0,0,0);
	[System.NonSerialized]
	public static Vector3 fieldHeightOffset = new Vector3(0,0.05f,0);
	[System.NonSerialized]
	public static Vector3 pawnHeightOffset = new Vector3(0,0.35f,0);
	public FadeComponent fadeComponent;
	private Vector3 startupSelectorScale;
	
	
	public GameObject arrowHead;
	/// <summary>
	/// y grows from 0 to 1 while showing, then x grows to 1 while hiding; resetting sets both back
	/// to 0.
	/// </summary>
	public Vector2 arcSection;
	public float arcAnimSpeed;
	public float arcAnimWait;
	public float arcAnimPlayDelay;
	public int arcId;
	[System.Serializable]
	public enum AnimState{
		AS_BeginPlay,
		AS_Hide,
		AS_Show,
		AS_Stop,
		AS_Wait,
	}
	private AnimState arcAnimState;
	private float arcAnimWaitTime;
	private float arcAnimPlayDelayTime;
	[System.NonSerialized]
	private static gameplay_manager gm;
	
	public virtual void Init()
	{
		if(selectorChild)
			startupSelectorScale=selectorChild.transform.localScale;
		if(!gm)
			gm = gameplay_manager.instance;
	}

	public virtual void Update () {
	
		switch(arcAnimState){
		case AnimState.AS_BeginPlay :
		{
			// Elapsed time is divided by timeScale so the delay runs in real seconds, and stands
			// still when time is paused.
			arcAnimPlayDelayTime+=(Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime/Time.timeScale);
			if(arcAnimPlayDelayTime>=arcAnimPlayDelay)
			{
				arrowHead.SetActive(true);
				arrowHead.transform.position=pionek.transform.position;
				arcAnimState=AnimState.AS_Show;
			}
		}break;
		case AnimState.AS_Hide :
		{
			// x is not clamped here; ResetArcAnim zeroes it right after.
			arcSection.x+=arcAnimSpeed*(Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime/Time.timeScale);
			if(arcSection.x>=1)
			{
				ResetArcAnim(true);
			}
		}break;
		case AnimState.AS_Show :
		{
			arcSection.y+=arcAnimSpeed*(Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime/Time.timeScale);
			if(arcSection.y>=1)
			{
				arcSection.y=Mathf.Clamp01(arcSection.y);
				arcAnimState=AnimState.AS_Wait;
			}
		}break;
		case AnimState.AS_Wait :
		{
			arcAnimWaitTime+=(Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime/Time.timeScale);
			if(arcAnimWaitTime>=arcAnimWait)
			{
				arcAnimState=AnimState.AS_Hide;
				// With no other active selector this returns itself, and the reset below replaces
				// the Hide state just set, so a lone arc replays from its delay.
				pionki_selection nextArc =FindNextArc();
				nextArc.ResetArcAnim(false);
			}
		}break;
		}
		
	}
	
	public virtual void ResetArcAnim(bool bStop)
	{
		arcSection=new Vector2(0,0);
		arcAnimWaitTime=0;
		arcAnimPlayDelayTime=0;
		// Update does nothing in AS_Stop, so a stopped arc stays hidden until another arc or
		// StartEmiter resets it with false.
		arcAnimState=!bStop ? AnimState.AS_BeginPlay : AnimState.AS_Stop;
		arrowHead.SetActive(false);
	}
	
	public virtual pionki_selection FindNextArc() 
	{
		pionki_selection nextArc = this;
		// Scans forward with wraparound, e.g. 4 entries and arcId 3 check indices 0, 1, 2.
		for(int i=1;i<gm.selectors.Length;i++)
		{
			int currentTargetIndex=(arcId + i)%gm.selectors.Length;
			if(gm.selectors[currentTargetIndex] != null && gm.selectors[currentTargetIndex].bIsActive)
			{
				nextArc=gm.selectors[currentTargetIndex];
				break;
			}
		}
		return nextArc;
	}
	
	public virtual void StartEmiter (bool doStart, bool selectorOnly, bool bInitial) 
	{
		if(doStart && pionek)
		{			
			// Only the initial start plays at once; later starts wait for a handover from another
			// arc.
			ResetArcAnim(!bInitial);
			
			if(selector)
			{
				selector.SetActive(true);
				fadeComponent.FadeIn();
				selector.transform.position = pionek.transform.position + selectorOffset;
				// Parenting makes the selector follow the pawn; stopping detaches it before
				// fading.
				selector.transform.parent=pionek.transform;
				AdjustScale();
			}
			
			if(pionek && targetField)
			{
				// Needs a target field as well, because FindNextArc hands over only to entries
				// with bIsActive set.
				bIsActive=true;
			}			
		}
		else
		{
			if(selector && selector.activeSelf)
			{
				selector.transform.parent=null;
				fadeComponent.FadeOut();
			}
			bIsActive=false;
			if(arrowHead)
				arrowHead.SetActive(false);
		}
	}

	public virtual void AdjustScale() {
	   // The selector is enlarged only while the pawn is at base and the camera is in top view.
	   if(selectorChild && pionek)
	   selectorChild.transform.localScale= (pionek.GetPawnState()==pionekState.psAtBase && gameplay_manager.instance.cameraDirector.GetCameraMode() == CameraMode.CM_TopView) ? startupSelectorScale*scaleFactor : startupSelectorScale;
	}
}
