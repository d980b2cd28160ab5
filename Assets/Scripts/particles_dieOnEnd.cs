/*
 * Destroys its own game object once the particle system is no longer alive; PrepareToDie turns off
 * looping so that can happen.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(ParticleSystem))]
public class particles_dieOnEnd : MonoBehaviour
{
	// Constructors
	public particles_dieOnEnd() {
	}


	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if(!particleSystem.IsAlive())
			Object.Destroy(gameObject);
	}
	
	public virtual void PrepareToDie()
	{
		particleSystem.loop = false;
	}

	public virtual void Main()
	{
	}
}
