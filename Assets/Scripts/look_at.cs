using UnityEngine;

/*
 * Simply keep the axes same as given target
 * 
 * Rotate to match camera rotation:
 *  - Place empty object at center
 *  - Add script
 * 
*/

[System.Serializable]
public class look_at : MonoBehaviour
{
	// Constructors
	public look_at() {
	}


	public virtual void Start()
	{
		// Falls back to the object named "Main Camera" when no target is assigned; if none exists
		// under that name, Find returns null and the next line throws.
		if( !target )
			target = GameObject.Find("Main Camera").transform;
	}
	
	public virtual void Update()
	{
		// Copying the negated forward makes this object face back toward the viewer rather than
		// away.
		if( target )
			transform.forward = -target.forward ;
	}

	// if not attached directly, set target for synchronisation
	public Transform target;

	public virtual void Main()
	{
	}
}
