// Stand-in for the DICE+ SDK's EmptyDicePlusListener (a Bluetooth die's Unity SDK): a behaviour with
// do-nothing handlers, meant to be subclassed overriding only the ones wanted.
using UnityEngine;

public class EmptyDicePlusListener : MonoBehaviour, IDicePlusListener
{
	public virtual void onRoll(DicePlus dicePlus, long time, int duration, int face, int valid, string error) { }
	public virtual void onNewDie(DicePlus dicePlus) { }
	public virtual void onScanFinished(bool fail) { }
	public virtual void onScanStarted() { }
	public virtual void onConnectionLost(DicePlus dicePlus) { }
	public virtual void onConnectionEstablished(DicePlus dicePlus) { }
	public virtual void onConnectionFail(DicePlus dicePlus, string excpMsg) { }

	// Whether a roll was taken this frame, and the last rolled value (0 when none).
	public virtual bool didRoll() { return false; }
	public virtual void ResetLTV() { }
	public virtual int GetLTV() { return 0; }

	public virtual void LateUpdate() { }
}
