// Stand-in for NGUI's UIRoot (a Unity UI plug-in): the UI's root, scaling it to a fixed virtual height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// With fixed-size scaling the UI always counts manualHeight pixels from top to bottom.
	public int activeHeight { get { return manualHeight; } }
}
