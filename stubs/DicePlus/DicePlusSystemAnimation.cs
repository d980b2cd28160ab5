// Stand-in for the DICE+ SDK's DicePlusSystemAnimation (a Bluetooth die's Unity SDK): the die's
// built-in LED animations (one plays at a time). Host: CurrentAnimation tells which one is playing.
public class DicePlusSystemAnimation
{
	static DicePlusSystemAnimation instance;

	public static DicePlusSystemAnimation Instance
	{
		get { return instance ?? (instance = new DicePlusSystemAnimation()); }
	}

	// Host: "roll", "interact", or null when none plays.
	public string CurrentAnimation { get; private set; }

	// The "roll me" animation, inviting the player to throw.
	public void runRollAnimation() { CurrentAnimation = "roll"; }

	// The "touch me" animation, inviting the player to interact on the board.
	public void runInteractAnimation() { CurrentAnimation = "interact"; }

	public void stopAnimation() { CurrentAnimation = null; }
}
