using UnityEngine;

/*
 * Constant random bored timer + click checker for pawns
 * 
 * Add pawns, then reference teams, then clicks!
 * 
 */

[System.Serializable]
public class pionki_manager : MonoBehaviour 
{
	// Constructors
	public pionki_manager() {
		// The bored delay falls between minBoredDelay and twice that, so 15 to 30 s by default.
		minBoredDelay = 15f;
		ActiveTeam = teamName.greenTeam;
		// -1 means no pawn is selected.
		lastRayCheck = -1;
	}

	// List of pawns - Override with real ones on run
	public GameObject[] pionkiInitTab;
	// List of pawn scripts
	public pionekContainer[] pTable;
	// Timers for randomness
	private float timeToGetBored;
	public float minBoredDelay;
	// Currently active team
	public teamName ActiveTeam;
	// Last pawn that was ray checked for
	public int lastRayCheck;

	public virtual teamName GetTeamName(GameObject objToCheck)
	{
		teamName result = teamName.noTeam;
		if (!objToCheck)
			return result;
		int i = 0;
		for (; i < pTable.Length; i++)
		if (objToCheck == pTable[i].pionek_obj)
		{
			result = pTable[i].pionek_team;
			break;
		}
		return result;
	}

	public virtual pionekContainer FindMatching(GameObject go)
	{
		pionekContainer match = null;
		int i = 0;
		for (; i < pTable.Length; i++)
			if (pTable[i].pionek_obj == go) {
				match = pTable[i];
				break;
			}
		return match;
	}

	/// <summary>
	/// The states of the team's pawns are ORed, so the result can mix AtBase, AtField and Finished
	/// bits.
	/// </summary>
	public virtual pionekState CheckPlayerState(teamName forTeam)
	{
		int finalState = 0;
		int i = 0;
		for (; i < pTable.Length; i++)
		{
			int pawnState = (int)pTable[i].GetPawnState();
			if (pTable[i].pionek_team == forTeam)
				finalState |= pawnState;
		}
		return (pionekState)finalState;
	}

	/// <summary>
	/// Returns the player index of the team owning the first finished pawn in table order, or -1 if
	/// there is none.
	/// </summary>
	public virtual int FindFirstFinishedTeamIndex()
	{
		int i = 0;
		while (i < pTable.Length)
		{
			if (pTable[i].GetPawnState() == pionekState.psFinished)
			{
				int j = 0;
				while (j < gameplay_manager.instance.players.Length)
				{
					if (gameplay_manager.instance.players[j].plName == pTable[i].pionek_team)
						return j;
					j++;
				}
			}
			i++;
		}
		return -1;
	}

	public virtual void Start()
	{
		// Every init object must carry a pionekContainer, because later loops do not test for
		// null.
		pTable = new pionekContainer[pionkiInitTab.Length];
		int i = 0;
		for (; i < pionkiInitTab.Length; i++)
			pTable[i] = (pionekContainer) pionkiInitTab[i].GetComponent(typeof(pionekContainer));
			
		// Set all pawns as idle - this assumes that there is no animation
		i = 0;
		for (; i < pTable.Length; i++)
			pTable[i].idleState = true;

		timeToGetBored = 0;
	}

	// Enable checking for pawns
	public virtual void AwaitSelection(teamName forTeam)
	{
		ActiveTeam = forTeam;
		lastRayCheck = -1;
	}

	// Get pawn most recently selected with RayCheck
	public virtual pionekContainer GetLastSelection()
	{
		pionekContainer result;
		int i = lastRayCheck;
		if (i != -1)
			result = pTable[i];
		else
			result = null;
		return result;
	}

	// This checks for pawn touched with ray (cast from touch outwards)
	public virtual bool RayCheck(Ray aRay)
	{
		int i;
		RaycastHit hit = new RaycastHit();
		// The closest pawn for current team
		int closestPawn = -1;
		// Only hits under 1000 units count, which matches the raycast range.
		float closestDistance = 1000;
		// Reset last pawn
		lastRayCheck = -1;

		// Iterate through pawns
		i = 0;
		for (; i < pTable.Length; i++)
		{
			// Skip idle pawns or wrong team
			if (!pTable[i].idleState || pTable[i].pionek_team != ActiveTeam)
				continue;
			// Raycast for pawn object
			if (pTable[i].pionek_obj.collider.Raycast(aRay, out hit, 1000))
			{
				// If closer pawn is found
				if (hit.distance < closestDistance)
				{
					// Open spot for him
					closestPawn = i;
					// Update distance
					closestDistance = hit.distance;
				}
			}
		}

		// If we've got hit
		if (closestPawn >= 0)
		{
			// Announce last pawn
			i = closestPawn;
			// Update last checked
			lastRayCheck = closestPawn;
			// This object plays queued animations
			pTable[i].idleState = false;
			// ActiveTeam was already filtered in the loop, so this branch is never reached.
			if (pTable[i].pionek_team != ActiveTeam)
			{
				// PlayNow plays this clip right away; the idle clip is then queued after it.
				pTable[i].pionek_obj.animation.CrossFadeQueued("sad_001", 0.1f, QueueMode.PlayNow);
			}
			pTable[i].pionek_obj.animation.CrossFadeQueued("idle_001", 0.3f);
			return true;
		}
		else
			return false;
	}

	public virtual void Update()
	{
		// Check for finished animations
		int i = 0;
		// A pawn counts as idle again once nothing plays or it is back in idle_001.
		for (; i < pTable.Length; i++)
		if (!pTable[i].idleState && (!pTable[i].pionek_obj.animation.isPlaying || pTable[i].pionek_obj.animation.IsPlaying("idle_001")))
			pTable[i].idleState = true;
		// Check for passed bored time
		if (timeToGetBored <= 0)
		{
			// Random 15-30 timeout
			timeToGetBored = (Random.value) * minBoredDelay + minBoredDelay;
			// Try to trigger random bored pawn
			int randomIndex = UnityEngine.Random.Range( 0, pTable.Length ) ;
			pionekContainer pawn = pTable[randomIndex];
			// Trigger only if idling...
			if (pawn.pionek_obj.animation.IsPlaying("idle_001"))
			{
				// Play queued animation
				if (pawn.GetPawnState() != pionekState.psFinished)
					pawn.pionek_obj.animation.CrossFadeQueued("bored_001", 0.1f, QueueMode.PlayNow);
				else
					pawn.pionek_obj.animation.CrossFadeQueued("wave_01", 0.1f, QueueMode.PlayNow);
				pawn.idleState = false;
				// CompleteOthers makes idle start only after the fidget finishes.
				pawn.pionek_obj.animation.CrossFadeQueued("idle_001", 0.1f, QueueMode.CompleteOthers);
			}
		} else
			// Wait timeout
			timeToGetBored -= Time.deltaTime;
	}

	public virtual void Main()
	{
	}
}
