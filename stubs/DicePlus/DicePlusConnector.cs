// Stand-in for the DICE+ SDK's DicePlusConnector (a Bluetooth die's Unity SDK): finds and connects
// dice and tells its listeners. Host: Connect(die) plays a die connecting; Reset() forgets everything.
using System.Collections.Generic;

public class DicePlusConnector
{
	// LEDs a blink can light: the centre one or a face's.
	public enum LedFace { Center, Face1, Face2, Face3, Face4, Face5, Face6 }

	public enum BluetoothState { Unsupported, Off, TurningOn, On, TurningOff }

	static DicePlusConnector instance;

	public static DicePlusConnector Instance
	{
		get { return instance ?? (instance = new DicePlusConnector()); }
	}

	readonly List<IDicePlusConnectorListener> listeners = new List<IDicePlusConnectorListener>();

	// A listener is kept once however often it registers.
	public void registerListener(IDicePlusConnectorListener listener)
	{
		if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
	}

	// Host: the die is found and connects: it joins the connected dice, then each listener hears
	// onNewDie and then onConnectionEstablished. Connecting a connected die again does nothing.
	public void Connect(DicePlus die)
	{
		if (die == null || DicePlusConnectionManager.Instance.IsConnected(die)) return;
		DicePlusConnectionManager.Instance.AddDie(die);
		IDicePlusConnectorListener[] current = listeners.ToArray();
		foreach (IDicePlusConnectorListener l in current) l.onNewDie(die);
		foreach (IDicePlusConnectorListener l in current) l.onConnectionEstablished(die);
	}

	// Host: forgets connector and roller listeners, the connected dice (and their listeners) and the
	// playing system animation, so each test starts clean. The singletons stay the same objects.
	public static void Reset()
	{
		Instance.listeners.Clear();
		DicePlusConnectionManager.Instance.Clear();
		DicePlusSystemAnimation.Instance.stopAnimation();
	}
}
