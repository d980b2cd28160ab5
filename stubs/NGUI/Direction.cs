// Stand-in for NGUI's AnimationOrTween.Direction (a Unity UI plug-in): which way a tween plays.
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
