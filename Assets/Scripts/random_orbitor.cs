/*
 * Orbits the object about the world Y axis through its start position, at a random speed between
 * zero and orbitorScale degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class random_orbitor : MonoBehaviour 
{
	// Constructors
	public random_orbitor() {
		orbitorScale = 5f;
	}
	public float orbitorScale;
	private Vector3 orbitorDir;
	private float orbitorVal;
	private float curOrbitor;
	
	public virtual void Start()
	{
		orbitorDir = this.transform.position;
		orbitorVal = Random.Range(0.0f, 1f) * orbitorScale;
	}
	
	public virtual void Update()
	{
		curOrbitor += orbitorVal * Time.deltaTime;
		Quaternion curRot = Quaternion.Euler(0, curOrbitor, 0);
		this.transform.position = curRot * orbitorDir;
		
	}

	public virtual void Main()
	{
	}
}
