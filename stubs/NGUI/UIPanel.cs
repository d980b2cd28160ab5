// Stand-in for NGUI's UIPanel (a Unity UI plug-in): groups widgets; clipRange is the clip area as
// (centre x, centre y, width, height) in the panel's local space.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}
