/*
 * Moves a pawn by making it follow this helper object, whose "drag_anim" animation supplies the
 * path, and offers callbacks that turn, teleport, fade and place the pawn on fields. Initialize
 * ties the helper to a pawn's pionekContainer queue. The helper starts at once only if none of
 * that pawn's helpers is running. Otherwise the container later starts the waiting one with the
 * smallest initTime. While started, Update copies this object's position onto the pawn and turns
 * the pawn toward its motion. The helper destroys itself when objToDrag is gone or cleared, or
 * once its animation ends with the pawn in place.
 */
using UnityEngine;
using System.Collections;

/*
 * Moving pawns arround - add to spawned pawn anim object
 * 
 * Instantiate this pawn with object:
 * var pd = Instantiate(PD_Prefab, GO_Object.transform.position, Quaternion.identity);
 * (Optional) var pdVar = pd.GetComponent(pionek_drager);
 * (Optional) pdVar.Initialize(GO_Object);
 * 
 * Warning: This script requires an animation to be added to object named as follows
 * - drag_anim
 * 
*/

[System.Serializable]
public class pionek_drager : MonoBehaviour 
{
	// Constructors
	public pionek_drager() {
	}

	// Object to animate
	public GameObject objToDrag;
	// Size constants
	[System.NonSerialized]
	public static float smoothTime = 0.02f;
	/// <summary>
	/// Smoothing time in seconds that Mathf.SmoothDamp uses when turning the pawn in Update.
	/// </summary>
	[System.NonSerialized]
	public static float rotSmooth = 0.005f;
	/// <summary>
	/// Distance that counts as having reached the pawn, and below which a frame's movement is too
	/// small to turn the pawn.
	/// </summary>
	[System.NonSerialized]
	public static float distMargin = 0.0005f;
	// Object transform
	private Transform objTransform;
	// This transform
	private Transform thisTransform;
	// Smoothing variables
	private Vector3 posSpeed;
	private Vector3 rotSpeed;
	// Still exists?
	public bool started;
	// Facing object
	private GameObject facingObj;
	// Init time for ordering
	public float initTime;
	// Teleport effect
	[System.NonSerialized]
	public static GameObject telPref;
	// GM script for delayed starting (Don't move to start - this object probably will be initialized before GM)
	[System.NonSerialized]
	public static gameplay_manager gm;
	// This pawn container
	private pionekContainer pc;

	// Oldfashioned - allows to start motion
	public virtual void StartDrager()
	{
		this.animation.Play("drag_anim");
		this.started = true;
		// Zeroing initTime makes a started helper compare no later than any waiting one, whose
		// initTime is a Time.time value.
		this.initTime = 0;
	}

	// Use me to initialize new dragger
	public virtual void Initialize(GameObject obj)
	{
		this.objToDrag = obj;
		if (obj)
			this.objTransform = obj.transform;
		else
			return;
		this.initTime = Time.time;
		pc = (pionekContainer) obj.GetComponent(typeof(pionekContainer));
		if (!pc)
		{
			return;
		}
		pc.AddDrager(this.gameObject);
		// If another helper for this pawn is running, this one stays queued until
		// pionekContainer.Update starts it.
		if (!pc.hasRunningDrager())
			StartDrager();
	}

	public virtual void Start()
	{
		this.thisTransform = this.gameObject.transform;
		if (!gm)
			gm = gameplay_manager.instance;
	}
	
	public virtual void Update()
	{
		// Because the started branch copies this position onto the pawn every frame, the distance
		// is normally zero on the frame after the animation ends, so the helper goes then.
		if (!objToDrag || (started && !this.animation.isPlaying
		    && (this.thisTransform.position - objTransform.position).magnitude <= distMargin))
		{
			// Callbacks that set objToDrag to null skip this cross-fade, so the clips they queued
			// are not overridden.
			if ( objToDrag )
				objToDrag.animation.CrossFade("idle_001", 0.1f);
			Object.Destroy(this.gameObject);
			return;
		}
		if (started)
		{
			// Heading is taken before the position copy below. It is this frame's movement from
			// where the pawn was left to where this object is now. While facingObj is set, the
			// pawn's own forward is used, so it keeps facing.
			Vector3 heading = Vector3.zero;
			if (facingObj)
				heading = objTransform.forward;
			else
				heading = thisTransform.position - objTransform.position;
			objTransform.position = thisTransform.position;
			if (heading.magnitude > distMargin)
			{
				heading.y = 0;
				heading.Normalize();
				// The x and z parts of forward are damped separately toward the flattened heading.
				// For example, moving along +X gives heading (1,0,0), and forward.x eases toward 1
				// over roughly rotSmooth seconds.
				float smoothed = Mathf.SmoothDamp(this.objTransform.forward.x, heading.x, ref rotSpeed.x, rotSmooth);
				Vector3 forwardWithX = objTransform.forward ;
				forwardWithX.x = smoothed ;
				this.objTransform.forward = forwardWithX ;
				smoothed = Mathf.SmoothDamp(this.objTransform.forward.z, heading.z, ref rotSpeed.z, rotSmooth);
				Vector3 forwardWithZ = objTransform.forward ;
				forwardWithZ.z = smoothed ;
				this.objTransform.forward = forwardWithZ ;
				this.objTransform.forward.Normalize();
			}
		}
	}

	// Notify on end: OBSOLETE
	public virtual void EndMove(GameObject gmo)
	{
		if (!gmo)
			return;
		gm.DOant();
	}

	// Animate in place fade.
	public virtual void LaunchObjAnim(string aName)
	{
		if (objToDrag)
			objToDrag.animation.CrossFade(aName, 0.3f);
	}

	// Anim with short fade
	public virtual void AnimateObjFast(string anim)
	{
		if (objToDrag && objToDrag.animation)
			objToDrag.animation.CrossFade(anim, 0.1f);
	}
	
	// Rotate object to face another object
	public virtual void FaceObject(GameObject obj)
	{
		if (obj && objTransform)
			{
				Vector3 forward = obj.transform.position - objTransform.position;
				forward.y = 0;
				forward.Normalize();
				objTransform.forward = forward;
			}
	}
	
	public virtual void OtherFaceYou(GameObject obj)
	{
		if (obj && objTransform)
			{
				Vector3 backward = objTransform.position - obj.transform.position;
				backward.y = 0;
				backward.Normalize();
				obj.transform.forward = backward;
			}
	}
	
	public virtual void FaceEachOther(GameObject obj)
	{
		if (obj && objTransform)
			{
				Vector3 lookAt = objTransform.position - obj.transform.position;
				lookAt.y = 0;
				lookAt.Normalize();
				obj.transform.forward = lookAt;
				objTransform.forward = -lookAt;
				// While facingObj is set, Update holds the pawn's current facing instead of
				// turning it with movement; passing null clears it.
				facingObj = obj;

			}
		else
			facingObj = null;
	}

	// Ocupies field with pawn
	// use this on another field to make both switch pawn ;)
	public virtual void RespawnTo(GameObject obj)
	{
		if (obj && objTransform)
			{
				// Stopping first lets the teleport-out clip play at once from the base slot, then
				// idle.
				objToDrag.animation.Stop();
				objToDrag.transform.position = obj.transform.position;
				objToDrag.animation.CrossFadeQueued("teleport-out_001", 0.25f, QueueMode.PlayNow);
				objToDrag.animation.CrossFadeQueued("idle_001", 0.25f);
				if (pc)
				{
					// Back at base the pawn gets field 0 and psAtBase, which also refreshes its
					// status icon. InstantShow undoes any fade-out, and the top-view mesh returns
					// to base scale.
					pc.fieldNo = 0;
					pc.SetPawnState( pionekState.psAtBase );
					objToDrag.transform.rotation = CameraDirector.GetCameraAngle(pc.pionek_team) * CameraDirector.QuatY180CW ;
					pc.fadeComponent.InstantShow() ;
					pc.SetAtBaseScale() ;
				}
				baseField bf = (baseField) obj.GetComponent(typeof(baseField));
				if (bf)
					bf.ocupySlot(objToDrag);
				// Clearing objToDrag ends this helper: the next Update destroys it without
				// touching the pawn's queued clips.
				objToDrag = null;
			}
	}

	public virtual void VictorySpawnTrophy(baseField field)
	{
		if(gm.trophyTemplate) {
			// The trophy sits 0.010 above the field, turned by the team camera angle plus 135
			// degrees about Y. It starts at scale 0.001 and is parented to the field's parent. It
			// needs pc from Initialize.
			GameObject trophy = (GameObject) Instantiate(gm.trophyTemplate, field.transform.position + new Vector3(0,0.010f,0), CameraDirector.GetCameraAngle(pc.pionek_team) * Quaternion.Euler(0,135f,0));
			trophy.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			trophy.transform.parent = field.transform.parent;
			TrophyObject trophyObjectScript = (TrophyObject) trophy.GetComponent(typeof(TrophyObject));
			trophyObjectScript.ShowTrophyIcon(gm.cameraDirector.GetCameraMode() == CameraMode.CM_TopView);
			gm.AddTrophy(trophyObjectScript);
		}
	}
	
	public virtual void VictoryRespawnTo(GameObject obj)
	{
		if (obj && objTransform)
		{
			objToDrag.animation.Stop();
			objToDrag.transform.position = obj.transform.position;
			
			if (pc)
			{
				pc.fieldNo = 0;
				pc.SetPawnState( pionekState.psFinished );
				pc.gameObject.SetActive(false);
			}
			baseField bf = (baseField) obj.GetComponent(typeof(baseField));
			if (bf)
				bf.victoryMakeBusy(objToDrag);
			objToDrag = null;
			// In fast mode any single pawn reaching home flags the game as finished.
			if(gameplay_manager.bUseFastMode)
				gameplay_manager.bGameHasFinished = true;
		}
	}

	// Ocupies field for player
	public virtual void OcupyField(GameObject field)
	{
		if (!field)
			return;
		board_field fld = (board_field) field.GetComponent(typeof(board_field));
		if (pc && fld && fld.ocupySlotPC(pc) != -1)
		{
			// fieldNo and state change only when ocupySlotPC does not return -1; fieldNo is the
			// field's ID as counted for this team.
			pc.fieldNo = fld.GetFieldID(pc.pionek_team);
			pc.SetPawnState( pionekState.psAtField );
		}
	}
	
	public virtual void OcupyFieldMinus(GameObject field)
	{
		if (!field)
			return;
		board_field fld = (board_field) field.GetComponent(typeof(board_field));
		if (pc && fld && fld.ocupySlotPC(pc) != -1)
		{
			// Same as OcupyField but shifted down by 52: a field with team ID 50 is stored as -2.
			pc.fieldNo = fld.GetFieldID(pc.pionek_team) - 52;
			pc.SetPawnState( pionekState.psAtField );
		}
	}

	// While killing
	public virtual void OcupyFieldForced(GameObject field)
	{
		if (!field)
			return;
		board_field fld = (board_field) field.GetComponent(typeof(board_field));
		// This places the pawn object with ocupySlot, then destroys the pawn's unstarted helpers;
		// this helper is started, so it survives.
		if (pc && fld && fld.ocupySlot(objToDrag) != -1)
		{
			pc.fieldNo = fld.GetFieldID(pc.pionek_team);
			pc.SetPawnState( pionekState.psAtField );
			pc.ClearWaitingDragers() ;
		}
	}
	
	public virtual void OcupyFieldForcedMinus(GameObject field)
	{
		if (!field)
			return;
		board_field fld = (board_field) field.GetComponent(typeof(board_field));
		if (pc && fld && fld.ocupySlot(objToDrag) != -1)
		{
			pc.fieldNo = fld.GetFieldID(pc.pionek_team) - 52;
			pc.SetPawnState( pionekState.psAtField );
			pc.ClearWaitingDragers() ;
		}
	}

	// Spawn custom asset
	public virtual void Spawn(GameObject obj)
	{
		if (obj && objToDrag)
		{
			Instantiate(obj, objToDrag.transform.position, Quaternion.identity);
		}
	}

	// Digest (disable) bonus on specified field
	public virtual void DigestBonus(GameObject obj)
	{
		if (obj)
		{
			board_field bf = (board_field) obj.GetComponent(typeof(board_field));
			bf.bonusSlot = null;
		}
	}
	
	// Display some text via gm
	public virtual void gmDisplayText(string txt)
	{
		if (gm)
			StartCoroutine_Auto(gm.showText(txt, teamName.currentTeam));
	}

	public virtual void FadeInPawn()
	{
		// Base pawns use the factor-scaled top-view size, so full scale is restored before fading
		// in.
		pc.SetAtFieldScale();
		pc.fadeComponent.FadeIn();
		if (pc.fadeInEffect)
		{
			ParticleSystem effect = (ParticleSystem) Instantiate(pc.fadeInEffect, pc.transform.position, Quaternion.Euler (90, 0, 0));
			effect.transform.parent = pc.transform ;
		}
	}

	public virtual void FadeOutPawn()
	{
		pc.fadeComponent.FadeOut();
		if (pc.fadeOutEffect)
		{
			ParticleSystem effect = (ParticleSystem) Instantiate(pc.fadeOutEffect, pc.transform.position, Quaternion.Euler (90, 0, 0));
			effect.transform.parent = pc.transform ;
		}
	}

	public virtual void FadeOutPawnOnKill()
	{
		pc.fadeComponent.FadeOut();
	}

	public virtual IEnumerator AnimFaceEachOther(GameObject other)
	{
		if (other && objTransform)
			{
				Vector3 lookAt = objTransform.position - other.transform.position;
				lookAt.y = 0;
				lookAt.Normalize();
				float alpha = 0f;
				// Each frame alpha grows by deltaTime/0.15; at 60 fps that is about 0.11, so the
				// turn ends after about nine frames.
				float duration = 0.15f;

				Vector3 objForward = objTransform.forward;
				Vector3 otherForward = other.transform.forward;
				while (alpha < 1)
				{
					alpha += Time.deltaTime / duration;
					other.transform.forward = Vector3.Slerp(otherForward, lookAt, alpha);
					objTransform.forward = Vector3.Slerp(objForward, -lookAt, alpha);
					yield return new WaitForEndOfFrame();
				}
				// Snap to the exact target unless both objects share an x-z position and lookAt is
				// zero.
				if ( lookAt != Vector3.zero )
				{
					other.transform.forward = lookAt;
					objTransform.forward = -lookAt;					
				}

			}
	}

	public virtual void Main()
	{
	}
}
