/*
 * Holds a bonus's type and maps it to a localized label, a direction and a move length.
 */
using UnityEngine;

[System.Serializable]
public class bonus_effect : MonoBehaviour
{
	 public BType bonus_type;
	 
	public virtual string GetBonusText()
	{
		string retV;
		switch (bonus_type) {
			case BType.btExtraRoll: retV = Language.Get("BONUS_ROLL"); break;
			case BType.btFullBack: retV = Language.Get("RUN_BACK"); break;
			case BType.btF1: retV = Language.Get("1_MOVE_UP"); break;
			case BType.btF3: retV = Language.Get("3_MOVE_UP"); break;
			case BType.btB1: retV = Language.Get("1_MOVE_DOWN"); break;
			case BType.btB3: retV = Language.Get("3_MOVE_DOWN"); break;
			default: retV = Language.Get("UNKNOWN_BONUS"); break;
		}
		return retV;
	}
	
	public virtual bool IsAnnus()
	{
		return (bonus_type == BType.btFullBack || bonus_type == BType.btB1 || bonus_type == BType.btB3);
	}
	
	public virtual int GetNewMove(int lastMove)
	{
		int retV = 0;
		switch (bonus_type) {
			// Full-back doubles the last move, so 4 gives 8; types without a case give 0.
			case BType.btFullBack: retV = (lastMove*2); break;
			case BType.btF1: case BType.btB1: retV = 1; break;
			case BType.btF3: case BType.btB3: retV = 3; break;
			default: retV = 0; break;
		}
		return retV;
	}
	
	public virtual bool IsBonusRoll()
	{
		return (bonus_type == BType.btExtraRoll);
	}
	
	public virtual void Start ()
	{
		if (bonus_type == BType.btRandom)
			bonus_type = (BType)Random.Range(0,6);
	}
}
