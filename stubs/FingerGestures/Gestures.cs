// Stand-in for the FingerGestures plug-in's gesture events (a Unity touch-input plug-in): the data a
// recognized drag, pinch or tap carries. Recognizing touches is the device's part; callers send
// OnDrag / OnPinch / OnTap messages with these.
using UnityEngine;

public class DragGesture
{
	// Screen position where the drag began.
	public Vector2 StartPosition { get; set; }
	// Screen-space movement since the previous drag event.
	public Vector2 DeltaMove { get; set; }
}

public class PinchGesture
{
	// Change of the distance between the two fingers since the previous event (positive when spreading).
	public float Delta { get; set; }
}

public class TapGesture
{
	// Screen position of the tap.
	public Vector2 Position { get; set; }
}
