// Stand-in for the DICE+ SDK's DicePlus (a Bluetooth die's Unity SDK): one die. Host: Roll(face)
// plays a throw; LastBlink* tell the last LED blink the game asked for.
using System.Collections.Generic;
using UnityEngine;

public class DicePlus
{
	readonly List<IDicePlusListener> listeners = new List<IDicePlusListener>();

	// A listener is kept once however often it registers.
	public void registerListener(IDicePlusListener listener)
	{
		if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
	}

	// Blinks the face's LEDs in color blinkNumber times: lit for ledOnPeriod of every ledCyclePeriod
	// milliseconds. A higher priority overrides a running animation. This die only records it.
	public void runBlinkAnimation(DicePlusConnector.LedFace face, int priority, Color color, int ledOnPeriod, int ledCyclePeriod, int blinkNumber)
	{
		BlinkCount++;
		LastBlinkFace = face;
		LastBlinkColor = color;
	}

	// Host: how many blinks were asked for, and the last one's face (null before any) and colour.
	public int BlinkCount { get; private set; }
	public DicePlusConnector.LedFace? LastBlinkFace { get; private set; }
	public Color LastBlinkColor { get; private set; }

	// Host: the die is thrown and settles on face. valid 0 is a proper roll; anything else is a
	// rejected one (error then says so). The die's listeners hear onRoll, and, while the die is
	// connected, so do the connection manager's roller listeners; a listener registered both ways
	// hears it once. time is game time in milliseconds; the stand-in reports no roll duration (0).
	public void Roll(int face, int valid = 0)
	{
		List<IDicePlusListener> targets = new List<IDicePlusListener>(listeners);
		if (DicePlusConnectionManager.Instance.IsConnected(this))
			foreach (IDicePlusListener l in DicePlusConnectionManager.Instance.RollerListeners())
				if (!targets.Contains(l)) targets.Add(l);
		long time = (long)(Time.time * 1000.0);
		string error = valid == 0 ? null : "invalid roll (" + valid + ")";
		foreach (IDicePlusListener l in targets) l.onRoll(this, time, 0, face, valid, error);
	}

	internal void ClearListeners() { listeners.Clear(); }
}
