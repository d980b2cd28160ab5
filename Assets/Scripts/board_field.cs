/*
 * Models one board field that keeps piece objects in sloty, answers ownership, status and per-team
 * ID queries, and reacts physically when pieces touch it. Trigger enter and exit count colliders,
 * play the field's sound and push the child rigidbody by springForce once the last collider
 * leaves. Update clears slot entries whose piece no longer reports this field, and when the
 * collider count crosses one it spawns dragers that move pieces between their slots and the field
 * centre. ocupySlotPC and Update share one rule: a negative fieldNo is stored 52 below the team's
 * ID.
 */
using UnityEngine;

[System.Serializable]
public class board_field : MonoBehaviour
{
	 public GameObject[] sloty;
	 public GameObject[] slotyDragers = new GameObject[2];
	 public bool canChangeCol = true;
	 /// <summary>
	 /// Indexed green, yellow, blue, red, as GetFieldID reads it; nextShortcutField uses the same
	 /// order.
	 /// </summary>
	 public int[] fieldID = new int[4];
	 public Color defColor;
	 public bool canHaveBonuses;
	 public teamName teamExitPoint = teamName.noTeam;
	 public GameObject bonusSlot;
	 public float springForce = -50;
	 public teamMix shortcutForTeams = teamMix.tm_None;
	 public int[] nextShortcutField = new int[4];
	 [System.NonSerialized]
	 public static Vector3 slotPosOffset = new Vector3(0.075f,0,0.075f);
	 [System.NonSerialized]
	 public static float hiDampTime = 0.050f;
	 private float hiDampSpeed;
	 private float hiDampVal;
	 public bool isEndingField;
	 private float initialHeight;
	 public float ocuFieldScale;
	 [System.NonSerialized]
	 public static float ocuFieldPressed = 0.010f;
	 public int trigEnters;
	 public teamName trigTeam = teamName.noTeam;
	 public Color trigColor = Color.white;
	 [System.NonSerialized]
	 public static GameObject pionkiManager;
	 private bool multiState = false;
	 public GameObject dragerPref;
	 private Rigidbody rb;
	
	public virtual void Start ()
	{
		rb = GetComponentInChildren<Rigidbody>();
		if (!pionkiManager)
			pionkiManager = GameObject.Find("pionki");
		hiDampVal = 0;
		initialHeight = gameObject.transform.position.y;
		ocuFieldScale = 1.3f;
		// Every field's Start overwrites this shared static, so the last field started sets the
		// value for all of them.
		ocuFieldPressed = 0.025f;
		trigEnters = 0;
	}
	
	public virtual void OnTriggerEnter ( Collider other  )
	{
		// Only the first collider to enter records the team and collapses duplicate entries of its
		// piece, keeping the earliest slot; its parent must carry a pionekContainer.
		if (trigEnters == 0) {
			pionekContainer pc = null;
			int firstSlot = -1;

			if (pionkiManager) {
				pc = other.transform.parent.gameObject.GetComponent<pionekContainer>();
				if (pc) {
					trigTeam = pc.pionek_team;
					for (int t = 0; t < sloty.Length; t++) {
						if (sloty[t] && pc.pionek_obj == sloty[t]) {
							if (firstSlot==-1)
								firstSlot = t;
							else
								sloty[t] = null;
						}
					}
				}
			}
		}
		trigEnters += 1;
		audio.Play();
	}

	public virtual void OnTriggerExit ( Collider other  )
	{
		trigEnters -= 1;
		// When the last collider leaves, the field is kicked and loses its trigger team.
		if (trigEnters <= 0) {
			rb.AddForce(new Vector3(0, springForce, 0));
			trigTeam = teamName.noTeam;
		}
		
		freeSlotContaining(other.transform.parent.gameObject);
	}
	
	public virtual Vector3 GetEnterPoint ()
	{
		Vector3 retV = Vector3.zero;
		if (sloty.Length != 2)
			retV = gameObject.transform.position;
		else {
			// An owned two-slot field returns where the next piece would stand: slot 0's offset if
			// slot 0 is empty, slot 1's if only slot 0 is filled, GetSlotPos(2)'s if both are; an
			// empty field gives its centre.
			if (CheckFieldOwner() != teamName.noTeam) {
				if (sloty[0])
					if (sloty[1])
						retV = new Vector3(slotPosOffset.x, slotPosOffset.y, -slotPosOffset.z);
					else
						retV = new Vector3(-slotPosOffset.x, slotPosOffset.y, -slotPosOffset.z);
				else
					retV = new Vector3(slotPosOffset.x, slotPosOffset.y, slotPosOffset.z);
			}
			retV += gameObject.transform.position;
			retV.y = initialHeight;
		}
		return retV;
	}

	public virtual Vector3 GetEnterPointEx ( GameObject other )
	{
		if (IsOnlyMySlot(other)) {
			Vector3 retV = gameObject.transform.position;
			retV.y = initialHeight;
			return retV;
		}
		return GetEnterPoint();
	}

	public virtual Vector3 GetSlotPos ( int slotNo )
	{
		Vector3 retV = gameObject.transform.position;
		switch (slotNo) {
			case 0: retV += new Vector3(slotPosOffset.x, slotPosOffset.y, slotPosOffset.z); break;
			case 1: retV += new Vector3(-slotPosOffset.x, slotPosOffset.y, -slotPosOffset.z); break;
			case 2: retV += new Vector3(slotPosOffset.x, slotPosOffset.y, -slotPosOffset.z); break;
			default: break;
		}
		return retV;
	}
	
	public virtual int GetBusySlotNo()
	{
		if (sloty[0])
			return 0;
		if (sloty[1])
			return 1;
		return -1;
	}

	public virtual bool hasFreeSlot()
	{
		for (int i = 0; i < (sloty.Length); i++)
			if (!sloty[i])
				return true;
		return false;
	}

	public virtual fieldStatus CheckFieldStatus (teamName forTeam)
	{
		teamName owner = CheckFieldOwner();
		// Full needs forTeam as owner and no free slot; a field held by another team is enemy; an
		// empty field is free.
		if (owner == forTeam && !hasFreeSlot())
			return fieldStatus.fsFull;
		if (owner != teamName.noTeam && (owner != forTeam)) {
			return fieldStatus.fsEnemy;
		}
		
		return fieldStatus.fsFree;
	}

	public virtual int GetFieldID (teamName forTeam)
	{
		int r;

		switch (forTeam) {
			case teamName.greenTeam: r = fieldID[0]; break;
			case teamName.yellowTeam: r = fieldID[1]; break;
			case teamName.blueTeam: r = fieldID[2]; break;
			case teamName.redTeam: r = fieldID[3]; break;
			default: r = 0; break;
		}
		return r;
	}

	public virtual int GetNextFieldID (teamName forTeam, bool onShortcut)
	{
		int r = 0;
		
		// teamName and teamMix are tested as bit masks; with no shortcut bit and onShortcut false
		// the result is 0.
		if ((((int)shortcutForTeams & (int)forTeam) != 0) || onShortcut) {
			switch (forTeam) {
				case teamName.greenTeam: r = nextShortcutField[0]; break;
				case teamName.yellowTeam: r = nextShortcutField[1]; break;
				case teamName.blueTeam: r = nextShortcutField[2]; break;
				case teamName.redTeam: r = nextShortcutField[3]; break;
				default: r = 0; break;
			}
		}
		return r;
	}

	public virtual teamName CheckFieldOwner()
	{
		for (int i = 0; i < (sloty.Length); i++)
			if (sloty[i])
				return sloty[i].GetComponent<pionekContainer>().pionek_team;
		return teamName.noTeam;
	}
	
	public virtual void Update ()
	{
		// Clears entries with no pionekContainer or whose fieldNo no longer matches this field,
		// then repeats of an earlier slot's object. Example: team ID 20 keeps fieldNo 20 or -32,
		// and clears any other.
		if (pionkiManager) {
			for (int i = 0;i < sloty.Length; i++) {
				if (sloty[i]) {
					pionekContainer pc = sloty[i].GetComponent<pionekContainer>();
					int idOffset = 0;
					if (pc && pc.fieldNo < 0)
						idOffset = 52;
					if (!pc || (pc.fieldNo != GetFieldID(pc.pionek_team) - idOffset)) {
						sloty[i] = null;
					}
					else {
						for (int j = 0; j < i; j++) {
							if (sloty[j] && sloty[j] == sloty[i]) {
								sloty[i] = null;
								break;
							}
						}
					}
				}
			}
		}
		if ( (multiState && trigEnters <= 1) || (!multiState && trigEnters > 1) )
		{
			bool dragers_created = false;
			for (int i = 0; i < sloty.Length; ++i)
			{
				// A drager left from the previous transition stops the loop and leaves multiState
				// unchanged, so the check repeats next frame.
				if (slotyDragers[i])
				{
					dragers_created = true;
					break;
				}
				if (!sloty[i])
					continue;

				// Each drager plays a 0.5 second clip from the piece to the field centre when
				// entering multiState, or to its slot offset when leaving, with walk and idle
				// events.
				slotyDragers[i] = (GameObject)Instantiate(dragerPref, sloty[i].transform.position, Quaternion.identity);
				var pa = new player_animator();
				pa.AddToCurves(0.0f, sloty[i].transform.position);
				if (multiState)
					pa.AddToCurves(0.5f, transform.position);
				else
					pa.AddToCurves(0.5f, GetSlotPos(i));
				pa.AddEvStr(0.0f, "AnimateObjFast", "walk_001");
				pa.AddEvStr(0.5f, "AnimateObjFast", "idle_001");
				pa.ApplyCurves();
				slotyDragers[i].animation.AddClip(pa.ac, "drag_anim");
				slotyDragers[i].GetComponent<pionek_drager>().Initialize(sloty[i]);
			}
			if (dragers_created == false)
				multiState = !multiState;
		}
	}
	
	public virtual bool isOcupied()
	{
		return !(CheckFieldOwner() == teamName.noTeam);
	}
	
	public virtual int ocupySlot(GameObject with)
	{
		int ret = -1;
		int i;

		// Because matches are cleared first, the object lands in the first empty slot even if it
		// sat in a later one; -1 when every slot is filled.
		freeSlotContaining(with);
		
		for (i = 0; i < sloty.Length; i++) {
			if (sloty[i] == with)
				return i;
		}
		i = 0;
		for (i = 0; i < sloty.Length; i++) {
			if (!sloty[i]) {
				sloty[i] = with;
				ret = i;
				break;
			}
		}

		return ret;
	}
	
	public virtual int ocupySlotPC(pionekContainer with)
	{
		teamName owner = CheckFieldOwner();
		// Rejected when another team owns the field. Example: ID 30 with onMinusField stores
		// fieldNo -22, only if a slot was taken.
		if (owner != teamName.noTeam && owner != with.pionek_team)
			return -1;

		int ret = ocupySlot(with.pionek_obj);
		int idOffset = 0;
		if (with.onMinusField)
			idOffset = 52;
		if (ret != -1)
			with.fieldNo = GetFieldID(with.pionek_team) - idOffset;
		return ret;
	}
	
	public virtual bool freeSlotContaining(GameObject cont)
	{
		bool retV = false;
		for (int i = 0; i < sloty.Length; i++) {
			if (sloty[i] == cont) {
				sloty[i] = null;
				retV = true;
			}
		}
		return retV;
	}

	public virtual void freeSlot()
	{
		for (int i = 0; i < sloty.Length; i++)
			sloty[i] = null;
	}

	public virtual bool isShortcutForTeam ( teamName tn )
	{
		int tna = (int)tn;
		int flda = (int)shortcutForTeams;
		return ((tna & flda) != 0);
	}
	
	public virtual bool IsOnlyMySlot ( GameObject other )
	{
		//czy na polu mogą wejść tylko moje pionki
		for (int i = 0; i < sloty.Length; i++) {
			if (sloty[i] && sloty[i] != other)
				return false;
		}
		return true;
	}
}
