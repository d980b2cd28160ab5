// Stand-in for the DICE+ SDK's IDicePlusListener (a Bluetooth die's Unity SDK): receives a die's rolls.
// time is the roll's timestamp and duration its length, both in milliseconds; valid is 0 for a
// proper roll (else error says why).
public interface IDicePlusListener
{
	void onRoll(DicePlus dicePlus, long time, int duration, int face, int valid, string error);
}
