// Stand-in for the DICE+ SDK's DicePlusConnectionManager (a Bluetooth die's Unity SDK): keeps the
// connected dice and the listeners that hear every connected die's rolls.
using System.Collections;
using System.Collections.Generic;

public class DicePlusConnectionManager
{
	static DicePlusConnectionManager instance;

	public static DicePlusConnectionManager Instance
	{
		get { return instance ?? (instance = new DicePlusConnectionManager()); }
	}

	readonly List<DicePlus> dice = new List<DicePlus>();
	readonly List<IDicePlusListener> rollerListeners = new List<IDicePlusListener>();

	// A listener is kept once however often it registers.
	public void registerRollerListener(IDicePlusListener listener)
	{
		if (listener != null && !rollerListeners.Contains(listener)) rollerListeners.Add(listener);
	}

	// A snapshot of the connected dice, in connection order.
	public ArrayList getConnectedDice()
	{
		return new ArrayList(dice);
	}

	internal bool IsConnected(DicePlus die) { return dice.Contains(die); }

	internal void AddDie(DicePlus die)
	{
		if (!dice.Contains(die)) dice.Add(die);
	}

	internal IDicePlusListener[] RollerListeners() { return rollerListeners.ToArray(); }

	internal void Clear()
	{
		foreach (DicePlus die in dice) die.ClearListeners();
		dice.Clear();
		rollerListeners.Clear();
	}
}
