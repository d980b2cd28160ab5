// Stand-in for NGUI's UITweener (a Unity UI plug-in): base of the tweens. While enabled, each Update
// moves its factor over `duration` real seconds (unscaled by Time.timeScale, as NGUI's tweens count by
// default) towards 1 (forward) or 0 (reverse), applies the value through OnUpdate, and at the end
// disables itself and sends callWhenFinished to eventReceiver.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mLastRealTime;
	Direction mDirection = Direction.Forward;

	public Direction direction { get { return mDirection; } }

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Protected rather than private so the engine, looking them up on the derived tween type, finds them.
	protected void OnEnable()
	{
		mLastRealTime = Time.realtimeSinceStartup;
	}

	protected void Update()
	{
		bool forward = mDirection != Direction.Reverse;
		float delta = Time.realtimeSinceStartup - mLastRealTime;
		mLastRealTime = Time.realtimeSinceStartup;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += forward ? step : -step;
		if (forward ? mFactor >= 1f : mFactor <= 0f) Finish();
		else Sample(mFactor, false);
	}

	// Samples the end of the current direction, stops, then tells the receiver (which may replay it).
	internal void Finish()
	{
		mFactor = mDirection != Direction.Reverse ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	public void Reset()
	{
		mFactor = mDirection != Direction.Reverse ? 0f : 1f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(factor < 0f ? 0f : factor > 1f ? 1f : factor, isFinished);
	}

	// Shared by the Begin helpers: the object's tweener of type T, added when it has none.
	internal static T GetOrAdd<T>(GameObject go) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		return tween != null ? tween : go.AddComponent<T>();
	}

	// Plays forward from 0 over duration; with no duration it ends (and notifies) at once.
	internal void BeginTween(float duration)
	{
		this.duration = duration;
		mFactor = 0f;
		Play(true);
		if (duration <= 0f) Finish();
	}
}
