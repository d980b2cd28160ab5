// Stand-in for NGUI's TweenScale (a Unity UI plug-in): tweens transform.localScale from -> to.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	// Tweens go's local scale from what it is now to s.
	public static TweenScale Begin(GameObject go, float duration, Vector3 s)
	{
		TweenScale tween = GetOrAdd<TweenScale>(go);
		tween.from = tween.scale;
		tween.to = s;
		tween.BeginTween(duration);
		return tween;
	}
}
