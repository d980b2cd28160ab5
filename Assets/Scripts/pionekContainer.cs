using UnityEngine;

/*
 * Basic pawn container class
 * 
 * Add to make something act like a pawn in game
 * 
*/

[System.Serializable]
public class pionekContainer : MonoBehaviour 
{
	// Constructors
	public pionekContainer() {
		// At most five dragers can be queued for one pawn; AddDrager returns false once every slot
		// is taken.
		dragersQueue = new GameObject[5];
		pionek_state = pionekState.psUnused;
	}

	// This pawn's object
	public GameObject pionek_obj;
	// This pawn's team
	public teamName pionek_team;
	// Set when pawn is not animating - used to compare with isAnimationPlaying
	public bool idleState;
	// Number of teh field currently occupied
	public int fieldNo;

	/// <summary>
	/// Slots may hold nulls in any position, and every loop over the queue skips empty ones.
	/// </summary>
	public GameObject[] dragersQueue;

	public bool onMinusField;
	public Vector3 defaultPosition;

	// components to handle fader
	public FadeComponent fadeComponent;
	public ParticleSystem fadeInEffect;
	public ParticleSystem fadeOutEffect;


	// optional components
	// meshes of this pawn in GL and TV
	public GameObject defaultMesh;
	public GameObject topViewMesh;
	public GameObject projectorComponent;
	// size modificator for this pawn's meshafter scaling (if difference still exists)
	public float topViewMeshScaleFactor;
	public Vector3 startupTopViewMeshSize;
	public int statusSlotIdx;
	public PlayerStatusIndicator statusIndicator;

	// Current pawn state - hidden for inheritance
	private pionekState pionek_state;


	public virtual pionekState GetPawnState()
	{
		return pionek_state;
	}
	
	public virtual void SetPawnState(pionekState state)
	{
		pionek_state = state;
		if (statusIndicator)
			statusIndicator.SetSlotIcon(statusSlotIdx, pionek_state);
	}

	/// <summary>
	/// Any started drager wins straight away; otherwise Waiting means at least one is queued, and
	/// Empty means none are.
	/// </summary>
	public virtual dqState CheckDragersQueueState()
	{
		dqState res = dqState.dqsEmpty;
		int i = 0;
		for (; i < dragersQueue.Length; i++)
		{
			if (!dragersQueue[i])
			{
				continue;
			}
			if (((pionek_drager) dragersQueue[i].GetComponent(typeof(pionek_drager))).started)
			{
				return dqState.dqsRunning;
			}
			res = dqState.dqsWaiting;
		}
		return res;
	}

	public virtual bool hasRunningDrager()
	{
		return this.CheckDragersQueueState() == dqState.dqsRunning;
		
	}
	
	/// <summary>
	/// Fills the first free slot, so insertion order is not kept; startOldestDrager orders by
	/// initTime instead.
	/// </summary>
	public virtual bool AddDrager(GameObject dobj)
	{
		int i = 0;
		for (; i < dragersQueue.Length; i++)
		if (!dragersQueue[i])
		{
			dragersQueue[i] = dobj;
			return true;
		}
		return false;
	}

	public virtual void ClearAllDragers()
	{
		for (int i = 0; i < dragersQueue.Length; i++)
		if (dragersQueue[i])
		{
			Object.Destroy(dragersQueue[i]);
			dragersQueue[i] = null;
		}
	}

	/// <summary>
	/// Drops only dragers that have not started, so a running move finishes undisturbed.
	/// </summary>
	public virtual void ClearWaitingDragers()
	{
		int i = 0;
		for (; i < dragersQueue.Length; i++)
		if (dragersQueue[i] && !((pionek_drager) dragersQueue[i].GetComponent(typeof(pionek_drager))).started)
		{
			Object.Destroy(dragersQueue[i]);
			dragersQueue[i] = null;
		}
	}

	/// <summary>
	/// Picks the smallest initTime. StartDrager sets initTime to 0, so a started drager would
	/// always count as oldest; Update only calls this when none is running.
	/// </summary>
	public virtual bool startOldestDrager()
	{
		int oldestDrag = -1;
		float oldestTime = 0f;
		int i = 0;
		for (; i < dragersQueue.Length; i++)
		{
			if (!dragersQueue[i])
			{
				continue;
			}
			if (oldestDrag == -1 || ((pionek_drager) dragersQueue[i].GetComponent(typeof(pionek_drager))).initTime < oldestTime)
			{
				oldestDrag = i;
				oldestTime = ((pionek_drager) dragersQueue[i].GetComponent(typeof(pionek_drager))).initTime;
			}
		}
		if (oldestDrag == -1)
			return false;
		((pionek_drager) dragersQueue[oldestDrag].GetComponent(typeof(pionek_drager))).StartDrager();
		return true;
	}
	
	/// <summary>
	/// True for pawns at base or on a field; unused and finished pawns share no bits with that
	/// mask.
	/// </summary>
	public virtual bool IsAvailable()
	{
		int mask = (int)pionek_state;
		int result = (mask & ((int)(pionekState.psAtBase | pionekState.psAtField)));
		return result != 0;
	}

	public virtual void updateField(int fno)
	{
		// Field 0 stands for the base.
		if ( fno == 0 )
			this.SetPawnState( pionekState.psAtBase ) ;
		else
			this.SetPawnState( pionekState.psAtField ) ;

		this.fieldNo = fno ;
		// Marking the pawn idle allows it to be picked by ray and to fidget again.
		this.idleState = true ;	// invoke animation
	}

	// Z to C z Figurki's, ale UWAGA: nie kopiuje plansz - za wiele tego jest...
	public virtual void Copy(pionekContainer from)
	{
		// A null source leaves this container unchanged.
		if (!from)
			return ;
			
		this.pionek_obj = from.pionek_obj ;	
		this.pionek_team = from.pionek_team ;	
		this.idleState = from.idleState ;	
		this.fieldNo = from.fieldNo ;
		this.pionek_state = from.pionek_state ;
		// dragersQueue ignored = base have all or none of this
	}

	public virtual void Start()
	{
		this.pionek_obj = this.gameObject;
		this.fadeComponent = (FadeComponent)this.GetComponent(typeof(FadeComponent));
		// The startup scale is read before SetAtBaseScale changes it, so both scale setters work
		// from the same base; topViewMesh must be assigned or this throws.
		this.startupTopViewMeshSize = topViewMesh.transform.localScale;
		SetAtBaseScale();
	}
	
	public virtual void Update()
	{
		// A queued drager is only started when no other is running, so a pawn moves one step at a
		// time.
		if (CheckDragersQueueState() == dqState.dqsWaiting)
			startOldestDrager();
	}

	public virtual void SetAtBaseScale()
	{
		// At base the top-view mesh is scaled by the factor; a factor of 0 would hide it.
		topViewMesh.transform.localScale = startupTopViewMeshSize * topViewMeshScaleFactor;
	}

	public virtual void SetAtFieldScale()
	{
		topViewMesh.transform.localScale = startupTopViewMeshSize;
	}

	public virtual void Main()
	{
	}
}
