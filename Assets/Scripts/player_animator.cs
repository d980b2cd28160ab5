/*
 * Builds an AnimationClip that moves an object's local position. Callers add keys with AddToCurves
 * and events with AddEvStr or AddEvObj, then call ApplyCurves once, since it clears earlier curves
 * before binding the x, y and z curves.
 */
using UnityEngine;

[System.Serializable]
public class player_animator
{
	public AnimationCurve[] curves = new AnimationCurve[3];
	public AnimationClip ac;
	public float endofAnim;
	
	public player_animator ()
	{
		for (int i = 0;i < 3;i++)
			curves[i] = new AnimationCurve();
		ac = new AnimationClip();
	}

	public virtual bool ApplyCurves ()
	{
		if (!ac)
			return false;
		if (curves[0] == null || curves[1] == null || curves[2] == null)
			return false;
		ac.ClearCurves();
		// The empty path binds each curve to the animated object's own Transform.
		ac.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curves[0]);
		ac.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curves[1]);
		ac.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curves[2]);

		return true;
	}

	public virtual bool AddEvStr ( float time, string fn, string param )
	{
		if (!ac)
			return false;
		AnimationEvent ae = new AnimationEvent();
		ae.time = time;
		ae.functionName = fn;
		ae.stringParameter = param;
		ac.AddEvent(ae);

		return true;
	}
	
	public virtual bool AddEvObj ( float time, string fn, GameObject param )
	{
		if (!ac)
			return false;
		AnimationEvent ae = new AnimationEvent();
		ae.time = time;
		ae.functionName = fn;
		ae.objectReferenceParameter = param;
		ac.AddEvent(ae);

		return true;
	}

	public virtual void AddToCurves ( float time, Vector3 pos )
	{
		curves[0].AddKey(time, pos.x);
		curves[1].AddKey(time, pos.y);
		curves[2].AddKey(time, pos.z);
	}
}
