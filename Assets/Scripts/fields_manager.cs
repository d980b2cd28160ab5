/*
 * Owns the board's field list and a fixed array of live bonuses. Start collects fields allowed to
 * hold bonuses; spawnBonusNo and respawnBonuses place bonuses on free, unoccupied ones, and Update
 * drops entries whose field slot was cleared or whose object is gone. GetField and GetFieldWrapped
 * map a team's field number back to its object.
 */
using UnityEngine;

[System.Serializable]
public class fields_manager : MonoBehaviour
{
	 public GameObject[] fieldsTable;
	 public int maxFieldID = 0;
	 public GameObject pdprefab;
	 public GameObject[] bonuses_prefabs;
	 public bonusUsage[] usedBonuses = new bonusUsage[4];
	 private GameObject[] bonusSlots;
	 public GameObject telepPref;

	public virtual bonusUsage GetBonusUsage ( GameObject bonus )
	{
		if (!bonus)
			return null;
		for (int i = 0; i < usedBonuses.Length; ++i) {
			if (usedBonuses[i] != null && usedBonuses[i].bonus == bonus)
			{
				return usedBonuses[i];
			}
		}
		return null;
	}
	
	public virtual void spawnBonusNo ( int bno )
	{
		int prefabIndex = Random.Range(0,bonuses_prefabs.Length);
		GameObject field = null;
		// Keeps drawing random bonus fields until one has neither a bonus nor a piece, so it ends
		// only once such a field exists.
		while (true) {
			int slotIndex = Random.Range(0, bonusSlots.Length);
			field = bonusSlots[slotIndex];
			board_field bf = field.GetComponent<board_field>();
			if (bf.bonusSlot || bf.isOcupied())
				field = null;
			if (field)
				break;
		}
		if (usedBonuses[bno] != null)
			usedBonuses[bno].Suicide(true);
		int greenFieldID = field.GetComponent<board_field>().GetFieldID(teamName.greenTeam);
		// Neighbours come from green-team IDs; wrapping lets ID 0 reach ID 51 as its predecessor.
		GameObject prevField = GetFieldWrapped(teamName.greenTeam, greenFieldID-1);
		GameObject nextField = GetFieldWrapped(teamName.greenTeam, greenFieldID+1);
		usedBonuses[bno] = new bonusUsage(bonuses_prefabs[prefabIndex], field, prevField, nextField);
		//spawnic
		if (telepPref) {
			usedBonuses[bno].spawnEffect = (GameObject)Instantiate(telepPref, usedBonuses[bno].bonus.transform.position, Quaternion.Euler(90,0,0));
			if (!gameplay_manager.UseSound)
				usedBonuses[bno].spawnEffect.audio.enabled = false;
		}
	}

	public virtual void respawnBonuses(bool respAll)
	{
		bool foundEmpty = false;
		float oldestTime = 0;
		int oldest = -1;
		// respAll fills every empty entry with sound muted, otherwise only the first. With none
		// empty the oldest is replaced: spawn times 3, 1, 5, 2 pick index 1. Sound is switched
		// back on either way.
		if (respAll)
			gameplay_manager.UseSound = false;
		for (int i = 0; i < usedBonuses.Length; ++i)
		{
			if (usedBonuses[i] == null)
			{
				foundEmpty = true;
				spawnBonusNo(i);
				if (respAll == false)
					break;
			}
			else if ( (oldest == -1) || (oldestTime > usedBonuses[i].spawnTime) )
			{
				oldest = i;
				oldestTime = usedBonuses[i].spawnTime;
			}
		}
		if (foundEmpty == false && oldest > -1)
		{
			spawnBonusNo(oldest);
		}
		gameplay_manager.UseSound = true;
	}
	
	public virtual void resetBonuses()
	{
		for (int i = 0; i < usedBonuses.Length; ++i)
		{
			if (usedBonuses[i] != null)
				usedBonuses[i].Suicide(false);
			usedBonuses[i] = null;
		}
	}
	
	public virtual GameObject GetFieldWrapped(teamName forTeam, int fno)
	{
		GameObject retV = null;
		// Numbers 0 to 51 match directly; 53 finds ID 1 and -1 finds ID 51.
		int idOffset = (fno >= 0) ? (fno <= 51 ? 0 : 52) : -52;
		
		for (int i = 0; i < fieldsTable.Length; i++) {
			board_field fs = fieldsTable[i].GetComponent<board_field>();
			if (fs.GetFieldID(forTeam) + idOffset == fno) {
				retV = fs.gameObject;
				break;
			}
		}
		return retV;
	}
	
	public virtual GameObject GetField(teamName forTeam, int fno)
	{
		GameObject retV = null;
		int idOffset = (fno >= 0) ? 0 : -52;
		
		for (int i = 0; i < fieldsTable.Length; i++) {
			board_field fs = fieldsTable[i].GetComponent<board_field>();
			if (fs.GetFieldID(forTeam) + idOffset == fno) {
				retV = fs.gameObject;
				break;
			}
		}
		return retV;
	}
	
	public virtual int GetMaxID()
	{
		maxFieldID = 0;
		for (int i = 0; i < fieldsTable.Length; i++) {
			// Only green-team IDs are compared.
			int k = fieldsTable[i].GetComponent<board_field>().fieldID[0];
			if (k > maxFieldID)
				maxFieldID = k;
		}
		return maxFieldID;
	}

	public virtual void Start ()
	{
		bonusUsage.telepPref = telepPref;
		GetMaxID();
		int bnum = 0;
		int i;
		
		for (i = 0; i < fieldsTable.Length; i++)
		{
			if (fieldsTable[i].GetComponent<board_field>().canHaveBonuses)
				bnum++;
		}
		if (bnum > 0)
			bonusSlots = new GameObject[bnum];
		bnum = 0;
		for (i = 0; i < fieldsTable.Length; i++)
		{
			if (fieldsTable[i].GetComponent<board_field>().canHaveBonuses) {
				bonusSlots[bnum] = fieldsTable[i];
				bnum++;
			}
		}
	}
	
	public virtual void Update()
	{
		for (var i = 0; i < usedBonuses.Length; ++i) {
			if (usedBonuses[i] != null) {
				if (usedBonuses[i].fld && !usedBonuses[i].fld.GetComponent<board_field>().bonusSlot)
					usedBonuses[i].Suicide(false);
			}
			// Destroy is deferred to the end of the frame, so an entry just ended above is usually
			// nulled on a later frame.
			if (usedBonuses[i] != null && !usedBonuses[i].bonus)
				usedBonuses[i] = null;
		}
	}
}
