// Stand-in for NGUI's UIWidget (a Unity UI plug-in): a drawable UI element with a tint and a draw order.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;

	// Higher depth draws on top of lower depth within a panel.
	public int depth { get; set; }
}
