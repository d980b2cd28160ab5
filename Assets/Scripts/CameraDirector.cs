/*
 * Drives a camera rig through free-look, player-switch, side-switch and top-view modes, aimed at
 * the active team's side of the board. Each change starts interpolator components on the rotators,
 * inverse rotators, camera offset, orthographic size, light, glow and projection matrix. Awake
 * records the editor poses that later changes return to or offset from, so it must run before any
 * mode change. ChangeCameraMode and InstantChangeCameraMode go through SwitchCameraMode, which
 * sets the mode, starts the projection blend and runs that mode's ChangeCamera routine; ChangeView
 * re-aims the current mode at a new team. In free look, LateUpdate smooths zoom and, once a drag
 * unlocks it, rotation toward the targets that OnDrag and OnPinch set, and derives light intensity
 * from pitch.
 */
using UnityEngine;

[System.Serializable]
public class CameraDirector : MonoBehaviour {
	// transform values definitions ////////////////////////////////////////////
	static public Quaternion Quat0 				= Quaternion.Euler(0f,   0f,    0f);

	/// <summary>
	/// Rotations about Y only; the CCW set uses the negative angles and the CW set the positive
	/// ones.
	/// </summary>
	static public Quaternion QuatY45CCW 		= Quaternion.Euler(0f,  -45f,   0f);
	static public Quaternion QuatY90CCW 		= Quaternion.Euler(0f,  -90f,   0f);
	static public Quaternion QuatY135CCW		= Quaternion.Euler(0f,  -135f,  0f);
	static public Quaternion QuatY180CCW		= Quaternion.Euler(0f,  -180f,  0f);

	static public Quaternion QuatY45CW 			= Quaternion.Euler(0f,  45f,    0f);
	static public Quaternion QuatY90CW 			= Quaternion.Euler(0f,  90f,    0f);
	static public Quaternion QuatY135CW 		= Quaternion.Euler(0f,  135f,   0f);
	static public Quaternion QuatY180CW 		= Quaternion.Euler(0f,  180f,   0f);

	/// <summary>
	/// Roll rotations about Z, signed the same way as the Y set above.
	/// </summary>
	static public Quaternion QuatZ45CCW 		= Quaternion.Euler(0f,  0f,     -45f);
	static public Quaternion QuatZ90CCW 		= Quaternion.Euler(0f,  0f,     -90f);
	static public Quaternion QuatZ135CCW		= Quaternion.Euler(0f,  0f,     -135f);
	static public Quaternion QuatZ180CCW		= Quaternion.Euler(0f,  0f,     -180f);

	static public Quaternion QuatZ45CW 			= Quaternion.Euler(0f,  0f,     45f);
	static public Quaternion QuatZ90CW 			= Quaternion.Euler(0f,  0f,     90f);
	static public Quaternion QuatZ135CW 		= Quaternion.Euler(0f,  0f,     135f);
	static public Quaternion QuatZ180CW 		= Quaternion.Euler(0f,  0f,     180f);

	/// <summary>
	/// Gives each team a yaw: green -45, yellow +45, blue +135, red -135, which places the four
	/// views 90 degrees apart. Any other team value, such as noTeam, falls through to identity.
	/// </summary>
	static public Quaternion GetCameraAngle(teamName team) {
		switch (team) {
		case teamName.greenTeam:	return QuatY45CCW;
		case teamName.yellowTeam:	return QuatY45CW;
		case teamName.blueTeam:		return QuatY135CW;
		case teamName.redTeam:		return QuatY135CCW;
		}
		return Quat0;
	}

	/// <summary>
	/// Gives the roll used only by side-switch mode: green none, yellow +90, blue 180, red -90. Any
	/// other team gets identity.
	/// </summary>
	static public Quaternion GetCameraBank(teamName team) {
		switch (team) {
		case teamName.greenTeam:	return Quat0;
		case teamName.yellowTeam:	return QuatZ90CW;
		case teamName.blueTeam:		return QuatZ180CW;
		case teamName.redTeam:		return QuatZ90CCW;
		}
		return Quat0;
	}
	
	//////////////////////////////////////////////////////////////////////////////
	
	public TransformInterpJS cameraInterp;
	/// <summary>
	/// Transforms turned to the computed camera angle on every mode or view change.
	/// </summary>
	public TransformInterpJS[] rotators;
	/// <summary>
	/// Returned to their saved defaults, except in side switch, where the inverse of the team's
	/// bank is applied in front of each default.
	/// </summary>
	public TransformInterpJS[] inverseRotators;
	/// <summary>
	/// Each entry's offsets array is indexed by (int)cameraMode in DoTranslations, so it needs an
	/// entry for every mode that gets used.
	/// </summary>
	public TranslationData[] translations;

	public InterpCameraMatrix projectionInterp;
	public Camera mainCamera;
	public InterpFloat orthoCameraFOVInterp;
	
	public Light globalLight;
	public InterpFloat globalLightInterp;
	public GameObject globalGlow;
	public InterpVector3 globalGlowInterp;

	public fields_manager fieldsManager;
	public gameplay_manager gameplayManager;
	public GameObject onChangeCameraModeTarget;
	public GameObject onChangeViewTarget;

	public float animDuration;
	public float afterZoomDelay;

	public float defaultCameraAngle;
	public Vector3 defaultCameraOffset;
	public Vector3 defaultGlowScale;
	/// <summary>
	/// x is the light intensity for top view; y is used for player and side switch.
	/// </summary>
	public Vector2 defaultLightIntensity;
	/// <summary>
	/// Orthographic half-heights: x for green, blue and unknown teams, y for yellow and red.
	/// </summary>
	public Vector2 orthoCameraFOV;

	public Vector3 defaultTopViewCameraAngle;
	public Vector3 defaultTopViewCameraOffset;
	public float topViewCameraFOV;

	public float waitTime;

	public Vector3 freeLookCameraGlowScale;
	/// <summary>
	/// Intensities at the lower pitch clamp (x), at defaultCameraAngle (y) and at the upper clamp
	/// (z); LateUpdate blends between them.
	/// </summary>
	public Vector3 freeLookCameraLightIntensity;
	/// <summary>
	/// Pitch limits (min, max) for free look; the zoom pair below gives min and max camera
	/// distance.
	/// </summary>
	public Vector2 freeLookCameraClampedAngle;
	public Vector2 freeLookCameraClampedZoom;
	public float freeLookCameraInitialZoom;
	public float freeLookCameraRotationSmooth;
	public float freeLookCameraZoomSmooth;
	public float freeLookCameraWaitTime;
	public float freeLookCameraZoomSensitivity;
	public Vector2 freeLookCameraRotationSensitivity;
	
	/// <summary>
	/// Only SwitchCameraMode changes this after startup, and it does so before anything that reads
	/// it.
	/// </summary>
	CameraMode cameraMode 						= CameraMode.CM_FreeLook;

	/// <summary>
	/// Smoothed Euler angles written to the rotators once free look is unlocked. The velocities
	/// hold SmoothDamp state. The targets are set by ChangeCameraFreeLook and by drags.
	/// </summary>
	Vector3 freeLookCameraAngles;
	Vector3 freeLookCameraAnglesVelocity;
	float freeLookCameraZoom;
	float freeLookCameraZoomVelocity;
	Vector3 freeLookCameraTargetAngles;
	float freeLookCameraTargetZoom;
	
	/// <summary>
	/// Seconds since the last ChangeView; IsReady compares it with waitTime.
	/// </summary>
	float waitTimeCounter;
	/// <summary>
	/// Seconds since free look was entered; gestures are ignored until it reaches
	/// freeLookCameraWaitTime.
	/// </summary>
	float freeLookCameraWaitTimeCounter;
	/// <summary>
	/// Time.time before which drags are ignored after a pinch.
	/// </summary>
	float afterZoomDelayTimestamp;
	/// <summary>
	/// False while the entry interpolations own the rotators; the first accepted drag stops them
	/// and hands rotation to LateUpdate.
	/// </summary>
	bool bFreeLookCameraUnlocked;

	/// <summary>
	/// Parallel to the arrays of the same name. Slots for null entries are left unset, but the same
	/// null checks skip them wherever these arrays are read.
	/// </summary>
	Quaternion[] rotatorsDefaults;
	Quaternion[] inverseRotatorsDefaults;
	Vector3[] translationsDefaults;

	void Awake () {
		int i;
		
		// save transformation defaults
		inverseRotatorsDefaults = new Quaternion[inverseRotators.Length];
		for (i = 0; i < inverseRotators.Length; ++i) {
			if (inverseRotators[i]) {
				inverseRotatorsDefaults[i] = inverseRotators[i].transform.localRotation;
			}
		}
		rotatorsDefaults = new Quaternion[rotators.Length];
		for (i = 0; i < rotators.Length; ++i) {
			if (rotators[i]) {
				rotatorsDefaults[i] = rotators[i].transform.localRotation;
			}
		}
		translationsDefaults = new Vector3[translations.Length];
		for (i = 0; i < translations.Length; ++i) {
			if (translations[i] != null && translations[i].target) {
				translationsDefaults[i] = translations[i].target.transform.localPosition;
			}
		}
		// Starting the counter at waitTime makes IsReady true before any view change.
		waitTimeCounter 			= waitTime;
	}

	/// <summary>
	/// Composes yaw, then pitch by defaultCameraAngle in the yawed frame, then bank. Free look
	/// returns yaw only, and its pitch is clamped later. Top view returns identity because
	/// ChangeCameraTopView uses defaultTopViewCameraAngle instead.
	/// </summary>
	public virtual Quaternion CalcCameraAngle (teamName team) {
		switch (cameraMode) {
		case CameraMode.CM_FreeLook:
			return GetCameraAngle(team);
		case CameraMode.CM_PlayerSwitch:
			return GetCameraAngle(team) * Quaternion.Euler(defaultCameraAngle, 0f, 0f);
		case CameraMode.CM_SideSwitch:
			return GetCameraAngle(team) * Quaternion.Euler(defaultCameraAngle, 0f, 0f) * GetCameraBank(team);
		case CameraMode.CM_TopView:
			return Quaternion.identity;
		}
		return Quaternion.identity;
	}
	
	public virtual void ChangeCameraMode(CameraMode mode) {
		SwitchCameraMode(mode, animDuration, false);
	}

	/// <summary>
	/// Restarts the projection blend only if one is still playing, so an unfinished blend ends on
	/// the new team's matrix. In side switch that matrix depends on the team. In free look, only
	/// bonuses and translations follow the team and the camera stays where the player put it.
	/// </summary>
	public virtual void ChangeView(teamName team) {
		if (projectionInterp && projectionInterp.IsPlaying()) {
			SwitchCameraProjection(cameraMode, team, animDuration);
		}
		switch (cameraMode) {
		case CameraMode.CM_FreeLook:
			AlignBonuses(team, animDuration);
			DoTranslations(team, animDuration);
			break;
		case CameraMode.CM_PlayerSwitch:
			ChangeCameraPlayerSwitch(team, animDuration, false);
			break;
		case CameraMode.CM_SideSwitch:
			ChangeCameraSideSwitch(team, animDuration, false);
			break;
		case CameraMode.CM_TopView:
			ChangeCameraTopView(team, animDuration, false);
			break;
		}
		// Makes IsReady false for the next waitTime seconds.
		waitTimeCounter 			= 0;
		if (onChangeViewTarget) {
			// RequireReceiver makes Unity log an error if nothing on the target handles the
			// message.
			onChangeViewTarget.SendMessage("OnChangeCameraView", team, SendMessageOptions.RequireReceiver);
		}
	}
	
	public virtual CameraMode GetCameraMode() {
		return cameraMode;
	}
	
	public virtual void InstantChangeCameraMode(CameraMode mode, bool initialize) {
		SwitchCameraMode(mode, 0, initialize);
	}
	
	/// <summary>
	/// Equivalent to waitTimeCounter &gt;= waitTime.
	/// </summary>
	public virtual bool IsReady() {
		return !(waitTimeCounter < waitTime);
	}
	
	/// <summary>
	/// Random-start bonuses turn to the team's yaw plus 90 degrees. F1 and F3 bonuses on a field
	/// with an exit point turn 90 degrees past their startup rotation when that exit belongs to
	/// gameplayManager.activeTeam, not to the team argument; otherwise they turn back to startup.
	/// Other types and null entries are left alone.
	/// </summary>
	void AlignBonuses (teamName team, float duration) {
		Quaternion rotation = GetCameraAngle(team) * QuatY90CW;
		foreach (bonusUsage iBonusUsage in fieldsManager.usedBonuses) {
			if (iBonusUsage != null) {
				if (iBonusUsage.NeedsAlingToCurrentTeam()) {
					if (iBonusUsage.startupType == BType.btRandom) {
						iBonusUsage.transformInterp.RotateTo(rotation, duration);
					} else if (iBonusUsage.startupType == BType.btF1 || iBonusUsage.startupType == BType.btF3) {
						board_field bonusField = iBonusUsage.fld.GetComponent(typeof(board_field)) as board_field;
						if (bonusField && bonusField.teamExitPoint != teamName.noTeam) {
							if (bonusField.teamExitPoint == gameplayManager.activeTeam) {
								iBonusUsage.transformInterp.RotateTo(iBonusUsage.startupRotation * QuatY90CW, duration);
							} else {
								iBonusUsage.transformInterp.RotateTo(iBonusUsage.startupRotation, duration);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Interpolators are stopped first so moves still running from the previous mode cannot fight
	/// these. cameraInterp gets no target here because LateUpdate writes its local position from
	/// the zoom every frame. With initialize set, translations are laid out as for green.
	/// </summary>
	void ChangeCameraFreeLook (teamName team, float duration, bool initialize) {
		StopInterpolators();
		AlignBonuses(team, duration);
		DoTranslations(initialize ? teamName.greenTeam : team, duration);
		
		// Current and target zoom are set together, so entering free look jumps straight to the
		// distance. For example, an initial zoom of 10 with limits (5, 8) gives 8.
		freeLookCameraTargetZoom	= Mathf.Clamp(freeLookCameraInitialZoom, freeLookCameraClampedZoom.x, freeLookCameraClampedZoom.y);
		freeLookCameraZoom			= freeLookCameraTargetZoom;
		// eulerAngles returns components in 0..360, so green's -45 yaw reads as y = 315; x starts
		// at 0 and is clamped to the pitch limits.
		freeLookCameraTargetAngles	= CalcCameraAngle(team).eulerAngles;
		freeLookCameraTargetAngles.x = Mathf.Clamp(freeLookCameraTargetAngles.x, freeLookCameraClampedAngle.x, freeLookCameraClampedAngle.y);

		Quaternion rotation = Quaternion.Euler(freeLookCameraTargetAngles);
		foreach (TransformInterpJS iRotator in rotators) {
			if (iRotator) {
				iRotator.RotateTo(rotation, duration);
			}
		}
		for (int i = 0; i < inverseRotators.Length; ++i) {
			if (inverseRotators[i]) {
				inverseRotators[i].RotateTo(inverseRotatorsDefaults[i], duration);
			}
		}
		if (orthoCameraFOVInterp && mainCamera) {
			orthoCameraFOVInterp.Play(mainCamera.orthographicSize, GetOrthoCameraFOV(teamName.greenTeam), duration);
		}
		if (globalGlow && globalGlowInterp) {
			globalGlowInterp.Play(globalGlow.transform.localScale, freeLookCameraGlowScale, duration);
		}
		// Relocks free look and restarts the gesture wait for the new session.
		bFreeLookCameraUnlocked		= false;
		freeLookCameraWaitTimeCounter = 0;
	}
	
	/// <summary>
	/// The camera offset and orthographic size always use green's values; only the rotation follows
	/// the team.
	/// </summary>
	void ChangeCameraPlayerSwitch (teamName team, float duration, bool initialize) {
		AlignBonuses(team, duration);
		DoTranslations(initialize ? teamName.greenTeam : team, duration);
		
		if (cameraInterp) {
			cameraInterp.MoveTo(GetCameraOffset(teamName.greenTeam), duration);
		}
		Quaternion rotation = CalcCameraAngle(team);
		foreach (TransformInterpJS iRotator in rotators) {
			if (iRotator) {
				iRotator.RotateTo(rotation, duration);
			}
		}
		for (int i = 0; i < inverseRotators.Length; ++i) {
			if (inverseRotators[i]) {
				inverseRotators[i].RotateTo(inverseRotatorsDefaults[i], duration);
			}
		}
		if (globalLightInterp && globalLight) {
			globalLightInterp.Play(globalLight.intensity, defaultLightIntensity.y, duration);
		}
		if (orthoCameraFOVInterp && mainCamera) {
			orthoCameraFOVInterp.Play(mainCamera.orthographicSize, GetOrthoCameraFOV(teamName.greenTeam), duration);
		}
		if (globalGlow && globalGlowInterp) {
			globalGlowInterp.Play(globalGlow.transform.localScale, defaultGlowScale, duration);
		}
	}
	
	/// <summary>
	/// The camera offset and orthographic size follow the team. For example, yellow's +90 bank puts
	/// a -90 degree Z rotation in front of each inverse rotator's default.
	/// </summary>
	void ChangeCameraSideSwitch (teamName team, float duration, bool initialize) {
		AlignBonuses(team, duration);
		DoTranslations(initialize ? teamName.greenTeam : team, duration);

		if (cameraInterp) {
			cameraInterp.MoveTo(GetCameraOffset(team), duration);
		}
		Quaternion rotation = CalcCameraAngle(team);
		Quaternion ir = Quaternion.Inverse(GetCameraBank(team));
		foreach (TransformInterpJS iRotator in rotators) {
			if (iRotator) {
				iRotator.RotateTo(rotation, duration);
			}
		}
		for (int i = 0; i < inverseRotators.Length; ++i) {
			if (inverseRotators[i]) {
				inverseRotators[i].RotateTo(ir * inverseRotatorsDefaults[i], duration);
			}
		}
		if (globalLightInterp && globalLight) {
			globalLightInterp.Play(globalLight.intensity, defaultLightIntensity.y, duration);
		}
		if (orthoCameraFOVInterp && mainCamera) {
			orthoCameraFOVInterp.Play(mainCamera.orthographicSize, GetOrthoCameraFOV(team), duration);
		}
		if (globalGlow && globalGlowInterp) {
			globalGlowInterp.Play(globalGlow.transform.localScale, defaultGlowScale, duration);
		}
	}

	/// <summary>
	/// Uses a fixed angle for every team; only the camera offset depends on the team. The light
	/// drops to defaultLightIntensity.x.
	/// </summary>
	void ChangeCameraTopView (teamName team, float duration, bool initialize) {
		AlignBonuses(team, duration);
		DoTranslations(initialize ? teamName.greenTeam : team, duration);

		if (cameraInterp) {
			cameraInterp.MoveTo(GetTopViewCameraOffset(team), duration);
		}
		Quaternion rotation = Quaternion.Euler(defaultTopViewCameraAngle);
		foreach (TransformInterpJS iRotator in rotators) {
			if (iRotator) {
				iRotator.RotateTo(rotation, duration);
			}
		}
		for (int i = 0; i < inverseRotators.Length; ++i) {
			if (inverseRotators[i]) {
				inverseRotators[i].RotateTo(inverseRotatorsDefaults[i], duration);
			}
		}
		if (globalLightInterp && globalLight) {
			globalLightInterp.Play(globalLight.intensity, defaultLightIntensity.x, duration);
		}
		if (orthoCameraFOVInterp && mainCamera) {
			orthoCameraFOVInterp.Play(mainCamera.orthographicSize, topViewCameraFOV, duration);
		}
		if (globalGlow && globalGlowInterp) {
			globalGlowInterp.Play(globalGlow.transform.localScale, defaultGlowScale, duration);
		}
	}
	
	/// <summary>
	/// The entry belonging to the given team returns to its saved position, and every other entry
	/// moves by its offset for the current mode. This relies on cameraMode already being set.
	/// </summary>
	void DoTranslations (teamName team,	float duration) {
		for (int i = 0; i < translations.Length; ++i) {
			TranslationData iTranslation = translations[i];
			if (iTranslation == null || iTranslation.target == null) {
				continue;
			}
			if (iTranslation.team == team) {
				iTranslation.target.MoveTo(translationsDefaults[i], duration);
			} else {
				iTranslation.target.MoveTo(translationsDefaults[i] + iTranslation.offsets[(int)cameraMode], duration);
			}
		}
	}
	
	/// <summary>
	/// Green and blue use ±y, yellow and red use ±x, and z is always kept. For example, an offset
	/// of (3, 4, -10) gives green (0, 4, -10), blue (0, -4, -10), yellow (3, 0, -10) and red (-3,
	/// 0, -10); an unknown team gives zero.
	/// </summary>
	Vector3 GetCameraOffset (teamName team) {
		switch (team) {
		case teamName.greenTeam:	return new Vector3( 0f, +defaultCameraOffset.y, +defaultCameraOffset.z);
		case teamName.yellowTeam:	return new Vector3(+defaultCameraOffset.x,  0f, +defaultCameraOffset.z);
		case teamName.blueTeam:		return new Vector3( 0f, -defaultCameraOffset.y, +defaultCameraOffset.z);
		case teamName.redTeam:		return new Vector3(-defaultCameraOffset.x,  0f, +defaultCameraOffset.z);
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Green and blue share one size and yellow and red the other.
	/// </summary>
	float GetOrthoCameraFOV (teamName team) {
		switch (team) {
		case teamName.greenTeam:	return orthoCameraFOV.x;
		case teamName.yellowTeam:	return orthoCameraFOV.y;
		case teamName.blueTeam:		return orthoCameraFOV.x;
		case teamName.redTeam:		return orthoCameraFOV.y;
		}
		return orthoCameraFOV.x;
	}

	/// <summary>
	/// Follows the same axis pattern as GetCameraOffset, using the top-view offset.
	/// </summary>
	Vector3 GetTopViewCameraOffset (teamName team) {
		switch (team) {
		case teamName.greenTeam:	return new Vector3( 0f, +defaultTopViewCameraOffset.y, +defaultTopViewCameraOffset.z);
		case teamName.yellowTeam:	return new Vector3(+defaultTopViewCameraOffset.x,  0f, +defaultTopViewCameraOffset.z);
		case teamName.blueTeam:		return new Vector3( 0f, -defaultTopViewCameraOffset.y, +defaultTopViewCameraOffset.z);
		case teamName.redTeam:		return new Vector3(-defaultTopViewCameraOffset.x,  0f, +defaultTopViewCameraOffset.z);
		}
		return Vector3.zero;
	}

	void LateUpdate() {
		waitTimeCounter 			+= Time.deltaTime;
		if (cameraMode == CameraMode.CM_FreeLook) {
			// Dividing by timeScale makes the smoothing run at real-time speed regardless of slow
			// motion; it stands still when time is paused.
			freeLookCameraZoom = Mathf.SmoothDamp(freeLookCameraZoom, freeLookCameraTargetZoom, ref freeLookCameraZoomVelocity, 
				freeLookCameraZoomSmooth, Mathf.Infinity, Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale);
			// Zoom is the camera's distance back along local -Z.
			if (cameraInterp) {
				cameraInterp.transform.localPosition = new Vector3(0f, 0f, -freeLookCameraZoom);
			}
			
			// Unlike the smoothing, this wait advances in scaled game time.
			freeLookCameraWaitTimeCounter += Time.deltaTime;
			
			if (bFreeLookCameraUnlocked) {
				// Pitch and roll use SmoothDampAngle to handle the wrap at 0/360. Yaw uses plain
				// SmoothDamp because OnDrag lets its target accumulate past 360 unclamped.
				freeLookCameraAngles.x = Mathf.SmoothDampAngle(freeLookCameraAngles.x, freeLookCameraTargetAngles.x, 
					ref freeLookCameraAnglesVelocity.x, freeLookCameraRotationSmooth, 
					Mathf.Infinity, Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale);
				freeLookCameraAngles.y = Mathf.SmoothDamp(freeLookCameraAngles.y, freeLookCameraTargetAngles.y, 
					ref freeLookCameraAnglesVelocity.y, freeLookCameraRotationSmooth, 
					Mathf.Infinity, Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale);
				freeLookCameraAngles.z = Mathf.SmoothDampAngle(freeLookCameraAngles.z, freeLookCameraTargetAngles.z, 
					ref freeLookCameraAnglesVelocity.z, freeLookCameraRotationSmooth, 
					Mathf.Infinity, Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale);
				Quaternion rotation = Quaternion.Euler(freeLookCameraAngles);
				foreach (TransformInterpJS iTransform in rotators) {
					if (iTransform) {
						iTransform.transform.localRotation = rotation;
					}
				}
			}
			// change light intensities
			if (globalLight) {
				// Pitch comes from the smoothed angle once unlocked, otherwise from this object's
				// own rotation.
				float xCameraAngle = 0;
				float k;
				if (bFreeLookCameraUnlocked) {
					xCameraAngle 		= freeLookCameraAngles.x;
				} else {
					xCameraAngle 		= transform.localRotation.eulerAngles.x;
				}
				// Below the default pitch, k runs from 0 at the lower clamp to 1 at the default;
				// above it, from 0 at the default to 1 at the upper clamp. For example, limits
				// (10, 80), default 30 and pitch 20 give k = 0.5, halfway between x and y. Lerp
				// clamps k, so pitches outside the range hold the end values.
				if (xCameraAngle < defaultCameraAngle) {
					k 					= (xCameraAngle - freeLookCameraClampedAngle.x) / (defaultCameraAngle - freeLookCameraClampedAngle.x); 
					globalLight.intensity = Mathf.Lerp(freeLookCameraLightIntensity.x, freeLookCameraLightIntensity.y, k);
				} else {
					k 					= (xCameraAngle - defaultCameraAngle) / (freeLookCameraClampedAngle.y - defaultCameraAngle); 
					globalLight.intensity = Mathf.Lerp(freeLookCameraLightIntensity.y, freeLookCameraLightIntensity.z, k);
				}
			}
		}
	}
	
	/// <summary>
	/// A drag is ignored outside free look, during the entry wait, and just after a pinch. The
	/// first accepted drag stops the rotator interpolations and seeds the smoothed angles from this
	/// transform.
	/// </summary>
	void OnDrag (DragGesture gesture) {
		float dir;
		if (cameraMode != CameraMode.CM_FreeLook) {
			return;
		}
		if (freeLookCameraWaitTimeCounter < freeLookCameraWaitTime) {
			return;
		}
		if (Time.time < afterZoomDelayTimestamp) {
			return;
		}
		if (!bFreeLookCameraUnlocked) {
			foreach (TransformInterpJS iTransform in rotators) {
				if (iTransform) {
					iTransform.Stop();
				}
			}

			freeLookCameraAngles 		= transform.localRotation.eulerAngles;
			bFreeLookCameraUnlocked		= true;
		}
		// Horizontal drags that start above mid-screen turn yaw the opposite way.
		dir 							= (gesture.StartPosition.y <= (Screen.height * 0.5f)) ? 1.0f : -1.0f;
		
		// For example, with sensitivity (0.2, 0.3), a lower-half drag of (10, -5) raises pitch by
		// 1 and yaw by 3. Only pitch is clamped.
		freeLookCameraTargetAngles.x 	-= gesture.DeltaMove.y * freeLookCameraRotationSensitivity.x;
		freeLookCameraTargetAngles.y 	+= gesture.DeltaMove.x * freeLookCameraRotationSensitivity.y * dir;

		freeLookCameraTargetAngles.x 	= Mathf.Clamp(freeLookCameraTargetAngles.x, freeLookCameraClampedAngle.x, freeLookCameraClampedAngle.y);
	}

	void OnPinch (PinchGesture gesture) {
		if (cameraMode != CameraMode.CM_FreeLook) {
			return;
		}
		if (freeLookCameraWaitTimeCounter < freeLookCameraWaitTime) {
			return;
		}
		// A positive pinch delta shortens the distance; for example, a delta of 2 at sensitivity
		// 0.5 takes 1 off the target zoom.
		freeLookCameraTargetZoom -= gesture.Delta * freeLookCameraZoomSensitivity;
		freeLookCameraTargetZoom = Mathf.Clamp(freeLookCameraTargetZoom, freeLookCameraClampedZoom.x, freeLookCameraClampedZoom.y);
		// Holds off drags briefly so a pinch does not also rotate the camera.
		afterZoomDelayTimestamp = Time.time + afterZoomDelay;
	}

	/// <summary>
	/// The glow and projection interpolators and the translation targets are not stopped.
	/// </summary>
	void StopInterpolators () {
		if (cameraInterp) cameraInterp.Stop();
		foreach (TransformInterpJS iTransform in rotators) {
			if (iTransform) iTransform.Stop();
		}
		foreach (TransformInterpJS iTransform in inverseRotators) {
			if (iTransform) iTransform.Stop();
		}
		if (globalLightInterp) globalLightInterp.Stop();
		if (orthoCameraFOVInterp) orthoCameraFOVInterp.Stop();
	}
	
	/// <summary>
	/// The mode is stored first because DoTranslations and CalcCameraAngle read cameraMode.
	/// Everything aims at gameplayManager.activeTeam. InstantChangeCameraMode passes a duration of
	/// 0.
	/// </summary>
	void SwitchCameraMode (CameraMode mode, float duration, bool initialize) {
		cameraMode = mode;
		SwitchCameraProjection(mode, gameplayManager.activeTeam, duration);
		switch (mode) {
		case CameraMode.CM_FreeLook:
			ChangeCameraFreeLook(gameplayManager.activeTeam, duration, initialize);
			break;
		case CameraMode.CM_PlayerSwitch:
			ChangeCameraPlayerSwitch(gameplayManager.activeTeam, duration, initialize);
			break;
		case CameraMode.CM_SideSwitch:
			ChangeCameraSideSwitch(gameplayManager.activeTeam, duration, initialize);
			break;
		case CameraMode.CM_TopView:
			ChangeCameraTopView(gameplayManager.activeTeam, duration, initialize);
			break;
		}
		if (onChangeCameraModeTarget) {
			onChangeCameraModeTarget.SendMessage("OnChangeCameraMode", cameraMode, SendMessageOptions.RequireReceiver);
		}
	}
	
	/// <summary>
	/// Free look gets a perspective matrix from the camera's own FOV. The other modes get an
	/// orthographic matrix with half-height fov and half-width fov times the aspect; for example,
	/// fov 5 at 16:9 gives ±8.89 by ±5. Without the interpolator or the camera, nothing happens.
	/// </summary>
	void SwitchCameraProjection (CameraMode mode, teamName team, float duration) {
		if (!projectionInterp || !mainCamera) {
			return;
		}
		// Float division for the aspect ratio; e.g. 1920x1080 gives 1.777.
		float width = Screen.width;
		float height = Screen.height;
		float screen = width / height;
		float fov;
		Matrix4x4 mat = default(Matrix4x4);
		switch (mode) {
		case CameraMode.CM_FreeLook:
			mat = Matrix4x4.Perspective(mainCamera.fieldOfView, screen, mainCamera.nearClipPlane, mainCamera.farClipPlane);
			break;
		case CameraMode.CM_PlayerSwitch:
			fov = GetOrthoCameraFOV(teamName.greenTeam);
			mat = Matrix4x4.Ortho(-fov * screen, fov * screen, -fov, fov, mainCamera.nearClipPlane, mainCamera.farClipPlane);
			break;
		case CameraMode.CM_SideSwitch:
			fov = GetOrthoCameraFOV(team);
			mat = Matrix4x4.Ortho(-fov * screen, fov * screen, -fov, fov, mainCamera.nearClipPlane, mainCamera.farClipPlane);
			break;
		case CameraMode.CM_TopView:
			fov = topViewCameraFOV;
			mat = Matrix4x4.Ortho(-fov * screen, fov * screen, -fov, fov, mainCamera.nearClipPlane, mainCamera.farClipPlane);
			break;
		}
		
		// The last argument is true for every orthographic mode.
		projectionInterp.Play(mainCamera.projectionMatrix, mat, duration, mode != CameraMode.CM_FreeLook);
	}

}
