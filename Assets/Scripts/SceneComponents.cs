/*
 * Unity components for a menu scene and its cameras. Click handlers copy a chosen setting into the
 * static StartupConfig fields and apply it at once to time, the start button or audio.
 * Tween-finish handlers switch an object, camera, collider or behaviour on or off. Other
 * components fit a panel's clip size to another object's scale, smoothly follow a transform, and
 * bend a camera's near plane onto a world plane each frame. Several handlers cache lookups in
 * static fields filled in Awake, so those fields are shared by every instance and must be filled
 * before OnClick runs.
 */
using System;
using UnityEngine;

[Serializable]
public class SetConfigGameSpeed : MonoBehaviour
{
	public virtual void OnClick()
	{
		StartupConfig.gameSpeed = this.speed;
		Time.timeScale = this.speed;
		// The physics step is scaled with the time scale, so its real-time rate stays fixed: at
		// speed 2 each step covers 0.04 s of game time, still about every 0.02 s of real time.
		Time.fixedDeltaTime = 0.02f * this.speed;
	}

	public float speed;
}

[Serializable]
public class SetConfigPlayerMode : MonoBehaviour
{
	[NonSerialized]
	private static GameObject startButton;

	[NonSerialized]
	private static TweenPosition startButtonTween;

	/// <summary>
	/// Only the first instance to wake runs the scene search; the others reuse the static button
	/// and tween.
	/// </summary>
	public virtual void Awake()
	{
		if (startButton == null)
		{
			startButton = GameObject.Find("PlayersSelection/StartGameButton/Button");
			startButtonTween = (TweenPosition)startButton.GetComponent(typeof(TweenPosition));
		}
	}

	public virtual void OnClick()
	{
		// team is used as an index into playerMode, so it must be within that collection's range.
		StartupConfig.playerMode[this.team] = this.mode;
		int activeTeams = 0;
		foreach (teamState state in StartupConfig.playerMode)
		{
			if (state != teamState.teamOff)
			{
				activeTeams++;
			}
		}
		// The start button stays clickable only when at least two teams are not off. With one
		// active team the count is 1, so the collider is disabled and the button tweens to (0,
		// -800, 0); with two it tweens back to zero.
		startButton.collider.enabled = (activeTeams > 1);
		TweenPosition.Begin(startButton, startButtonTween.duration, (activeTeams <= 1) ? new Vector3(0f, -800f, 0f) : Vector3.zero);
	}

	public teamState mode;

	public int team;
}

[Serializable]
public class SetConfigSuddenDeath : MonoBehaviour
{
	public virtual void OnClick()
	{
		StartupConfig.bUseFastMode = this.suddenDeath;
	}

	public bool suddenDeath;
}

[Serializable]
public class SetConfigUseMusic : MonoBehaviour
{
	public virtual void Awake()
	{
		if (SetConfigUseMusic.ambientMusic == null)
		{
			SetConfigUseMusic.ambientMusic = (AudioSource)GameObject.Find("AmbientMusic").GetComponent(typeof(AudioSource));
		}
	}

	public virtual void OnClick()
	{
		StartupConfig.bUseMusic = this.useMusic;
		// Applies the choice to the ambient music right away, not only to the stored setting.
		SetConfigUseMusic.ambientMusic.mute = !this.useMusic;
	}

	[NonSerialized]
	public static AudioSource ambientMusic;

	public bool useMusic;
}

[Serializable]
public class SetConfigUseSounds : MonoBehaviour
{
	public virtual void Awake()
	{
		if (SetConfigUseSounds.mListener == null)
		{
			SetConfigUseSounds.mListener = (AudioListener)this.mainCamera.GetComponent(typeof(AudioListener));
		}
	}

	public virtual void OnClick()
	{
		StartupConfig.bUseSounds = this.useSounds;
		// The camera's AudioSource is fetched on every click rather than cached in Awake, and the
		// global listener volume is then reset to full.
		SetConfigUseSounds.soundSource = (AudioSource)this.mainCamera.GetComponent(typeof(AudioSource));
		SetConfigUseSounds.soundSource.mute = !this.useSounds;
		AudioListener.volume = 1f;
	}

	[NonSerialized]
	public static AudioListener mListener;

	public Camera mainCamera;

	public bool useSounds;

	[NonSerialized]
	public static AudioSource soundSource;
}

[Serializable]
public class StretchClippingRectToSize : MonoBehaviour
{
	public virtual void Awake()
	{
		this.target = (UIPanel)base.GetComponent(typeof(UIPanel));
	}

	public virtual void LateUpdate()
	{
		if (this.source != null && this.target != null)
		{
			Vector4 clipRange = this.target.clipRange;
			Vector3 localScale = this.source.transform.localScale;
			// Writes only when the size differs, and also resets the clip centre to zero. A source
			// scaled (400, 300, 1) gives a clipRange of (0, 0, 400, 300).
			if (clipRange.z != localScale.x || clipRange.w != localScale.y)
			{
				this.target.clipRange = new Vector4(0f, 0f, localScale.x, localScale.y);
			}
		}
	}

	public GameObject source;

	private UIPanel target;
}

[Serializable]
public class ToggleActiveOnTween : MonoBehaviour
{
	public virtual void OnFinishTween(UITweener tweener)
	{
		if (this.target != null)
		{
			// The target is active only when the finished tween ran in enableDirection, so playing
			// it the other way deactivates it.
			this.target.SetActive(tweener.direction == this.enableDirection);
		}
	}

	public virtual void Start()
	{
		if (this.target != null)
		{
			// Sets the starting state before any tween has finished.
			this.target.SetActive(this.enableOnStartup);
		}
	}

	public AnimationOrTween.Direction enableDirection;

	public bool enableOnStartup;

	public GameObject target;
}

[Serializable]
public class ToggleEnableCameraOnTween : MonoBehaviour
{
	public virtual void OnFinishTween(UITweener tweener)
	{
		if (this.target != null)
		{
			// Same rule as the object toggle, applied to the camera's enabled flag.
			this.target.enabled = (tweener.direction == this.enableDirection);
		}
	}

	public virtual void Start()
	{
		if (this.target != null)
		{
			this.target.enabled = this.enableOnStartup;
		}
	}

	public AnimationOrTween.Direction enableDirection;

	public bool enableOnStartup;

	public Camera target;
}

[Serializable]
public class ToggleEnableColliderOnTween : MonoBehaviour
{
	public virtual void OnFinishTween(UITweener tweener)
	{
		if (this.target != null)
		{
			// Same rule, applied to a collider, which stops it receiving clicks while off.
			this.target.enabled = (tweener.direction == this.enableDirection);
		}
	}

	public virtual void Start()
	{
		if (this.target != null)
		{
			this.target.enabled = this.enableOnStartup;
		}
	}

	public AnimationOrTween.Direction enableDirection;

	public bool enableOnStartup;

	public Collider target;
}

[Serializable]
public class ToggleEnabledOnTween : MonoBehaviour
{
	public virtual void OnFinishTween(UITweener tweener)
	{
		if (this.target != null)
		{
			// Same rule, applied to any behaviour's enabled flag.
			this.target.enabled = (tweener.direction == this.enableDirection);
		}
	}

	public virtual void Start()
	{
		if (this.target != null)
		{
			this.target.enabled = this.enableOnStartup;
		}
	}

	public AnimationOrTween.Direction enableDirection;

	public bool enableOnStartup;

	public MonoBehaviour target;
}

[Serializable]
public class FollowTransform : MonoBehaviour
{
	public FollowTransform()
	{
		// Default lag of 0.3 s, used unless the inspector stores another value.
		this.smoothTime = 0.3f;
	}

	public virtual void Start()
	{
		this.thisTransform = base.transform;
	}

	public virtual void Update()
	{
		// Each axis is damped on its own, and its velocity component carries over between frames
		// so the motion eases in and out.
		float x = Mathf.SmoothDamp(this.thisTransform.position.x, this.targetTransform.position.x, ref this.velocity.x, this.smoothTime);
		Vector3 position = this.thisTransform.position;
		position.x = x;
		this.thisTransform.position = position;
		float y = Mathf.SmoothDamp(this.thisTransform.position.y, this.targetTransform.position.y, ref this.velocity.y, this.smoothTime);
		position = this.thisTransform.position;
		position.y = y;
		this.thisTransform.position = position;
		float z = Mathf.SmoothDamp(this.thisTransform.position.z, this.targetTransform.position.z, ref this.velocity.z, this.smoothTime);
		position = this.thisTransform.position;
		position.z = z;
		this.thisTransform.position = position;
		if (this.faceForward)
		{
			// The facing direction is damped component by component with its own velocity. Each
			// assignment rotates the transform, so the next component is read from the direction
			// that results.
			float forwardX = Mathf.SmoothDamp(this.thisTransform.forward.x, this.targetTransform.forward.x, ref this.Fvelocity.x, this.smoothTime);
			Vector3 forward = this.thisTransform.forward;
			forward.x = forwardX;
			this.thisTransform.forward = forward;
			float forwardY = Mathf.SmoothDamp(this.thisTransform.forward.y, this.targetTransform.forward.y, ref this.Fvelocity.y, this.smoothTime);
			forward = this.thisTransform.forward;
			forward.y = forwardY;
			this.thisTransform.forward = forward;
			float forwardZ = Mathf.SmoothDamp(this.thisTransform.forward.z, this.targetTransform.forward.z, ref this.Fvelocity.z, this.smoothTime);
			forward = this.thisTransform.forward;
			forward.z = forwardZ;
			this.thisTransform.forward = forward;
		}
	}

	public Transform targetTransform;

	public bool faceForward;

	public float smoothTime;

	private Transform thisTransform;

	private Vector3 velocity;

	private Vector3 Fvelocity;
}

[Serializable]
public class Boundary
{
	/// <summary>
	/// Plain data with both corners at zero until set.
	/// </summary>
	public Boundary()
	{
		this.min = Vector2.zero;
		this.max = Vector2.zero;
	}

	public Vector2 min;

	public Vector2 max;
}

[Serializable]
public class ObliqueNear : MonoBehaviour
{
	public virtual Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
	{
		// farCorner is the camera-space point at the clip-space corner opposite the plane, taken
		// from the signs of the plane's x and y. The plane is scaled so its dot product with that
		// corner is 2.
		Vector4 farCorner = projection.inverse * new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1f, 1f);
		Vector4 scaledPlane = clipPlane * (2f / Vector4.Dot(clipPlane, farCorner));
		// Matrix indices 2, 6, 10 and 14 form the third row. Replacing it with the scaled plane
		// minus the fourth row puts the near clip plane onto clipPlane.
		projection[2] = scaledPlane.x - projection[3];
		projection[6] = scaledPlane.y - projection[7];
		projection[10] = scaledPlane.z - projection[11];
		projection[14] = scaledPlane.w - projection[15];
		return projection;
	}

	public virtual void OnPreCull()
	{
		Matrix4x4 projectionMatrix = base.camera.projectionMatrix;
		Matrix4x4 worldToCameraMatrix = base.camera.worldToCameraMatrix;
		// The plane's position is moved into camera space as a point and its normal as a
		// direction. The normal is always world down, whatever the plane's rotation.
		Vector3 planePosition = worldToCameraMatrix.MultiplyPoint(this.plane.position);
		Vector3 planeNormal = worldToCameraMatrix.MultiplyVector(-Vector3.up);
		planeNormal.Normalize();
		Vector4 cameraSpacePlane = planeNormal;
		// w is set so that any point on the plane gives a dot product of zero with the plane.
		cameraSpacePlane.w = -Vector3.Dot(planeNormal, planePosition);
		base.camera.projectionMatrix = this.CalculateObliqueMatrix(projectionMatrix, cameraSpacePlane);
	}

	public Transform plane;
}
