// Stand-in for NGUI's NGUITools (a Unity UI plug-in): helper functions; only SetActive is used.
using UnityEngine;

public static class NGUITools
{
	// Activates or deactivates the object (and so its children with it); a null object is ignored.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
