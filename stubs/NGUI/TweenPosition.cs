// Stand-in for NGUI's TweenPosition (a Unity UI plug-in): tweens transform.localPosition from -> to.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}

	// Tweens go's local position from where it is now to pos.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = GetOrAdd<TweenPosition>(go);
		tween.from = tween.position;
		tween.to = pos;
		tween.BeginTween(duration);
		return tween;
	}
}
