/*
 * Tracks one spawned bonus: the constructor instantiates it on a field, parents it to the field's
 * rigidbody, registers it in bonusSlot and orients it, and Suicide removes it and clears that
 * slot. fields_manager keeps these in usedBonuses and uses spawnTime to pick the oldest.
 */
using UnityEngine;

[System.Serializable]
public class bonusUsage
{
	 public GameObject bonus;
	 public GameObject fld;
	 public float spawnTime;
	 public Quaternion startupRotation;
	 public BType startupType;
	 public TransformInterpJS transformInterp;
	 private bool bPickedUp;
	 [System.NonSerialized]
	 public static GameObject telepPref;
	 public GameObject destroyEffect;
	 public GameObject spawnEffect;

	public bonusUsage ( GameObject aBon, GameObject aFld, GameObject prevFld, GameObject nextFld )
	{
		bonus = (GameObject)Object.Instantiate(aBon, aFld.GetComponentInChildren<Rigidbody>().transform.position, Quaternion.identity);
		bonus_effect be = bonus.GetComponent<bonus_effect>();
		board_field bf = aFld.GetComponent<board_field>();
		fld = aFld;
		spawnTime = Time.time;
		bonus.transform.parent = fld.GetComponentInChildren<Rigidbody>().transform;
		bf.bonusSlot = bonus;
		// Read straight after Instantiate, before the bonus's Start runs, so a random bonus stays
		// btRandom here after its own type is resolved.
		startupType = be.bonus_type;
		startupRotation = bonus.transform.rotation;
		transformInterp = bonus.GetComponent<TransformInterpJS>();
		
		// Directional bonuses face along the track, toward the previous field for IsAnnus types
		// and from the next field otherwise, flattened to the ground; a missing neighbour leaves k
		// zero.
		if (startupType == BType.btF1 || startupType == BType.btF3 || startupType == BType.btB1 || startupType == BType.btB3) {
			Vector3 k = Vector3.zero;
			if (be.IsAnnus()) {
				if (prevFld)
					k = (prevFld.transform.position - aFld.transform.position).normalized;
			}
			else {
				if (nextFld)
					k = (aFld.transform.position - nextFld.transform.position).normalized;
			}
			
				k.y = 0;
				bonus.transform.right = k.normalized;
				startupRotation = bonus.transform.rotation;

				if (bf.teamExitPoint != teamName.noTeam && !be.IsAnnus() && bf.teamExitPoint == gameplay_manager.instance.activeTeam)
					bonus.transform.rotation *= Quaternion.Euler(0, 90, 0);
		}
		else if (startupType == BType.btRandom) {
			bonus.transform.rotation = CameraDirector.GetCameraAngle(gameplay_manager.instance.activeTeam) * CameraDirector.QuatY90CW;
		}
		bonus.GetComponent<FadeComponent>().FadeIn();
	}
	
	public virtual void Suicide(bool wthTeleport)
	{
		if (bonus) {
			// Outside a new-game start, teleport removal only spawns the effect and fades the
			// bonus out; otherwise it is destroyed at once.
			if (gameplay_manager.instance.currentState != gameplayState.gpStartNewGame) {
				if (wthTeleport && telepPref) {
					destroyEffect = (GameObject)Object.Instantiate(telepPref, bonus.transform.position, Quaternion.Euler(90, 0, 0));
					bonus.GetComponent<FadeComponent>().FadeOut();
				}
				else {
					Object.Destroy(bonus);
				}
			}
			else {
				if (spawnEffect)
					Object.Destroy(spawnEffect);
				if (destroyEffect)
					Object.Destroy(destroyEffect);
				Object.Destroy(bonus);
			}
		}
		
		if (fld)
			fld.GetComponent<board_field>().bonusSlot = null;
	}
	
	public virtual bool NeedsAlingToCurrentTeam()
	{
		return (startupType == BType.btRandom || startupType == BType.btF1 || startupType == BType.btF3);
	}

	public virtual bool IsPickedUp()	{ return bPickedUp; }
	public virtual void PickUp() { bPickedUp = true; }
}
