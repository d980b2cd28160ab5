using UnityEngine;

/*
 * Simply rotate object by a random value - add to object and forget :D 
 * 
 * WARNING: Keep in mind that this is just rotation(random) at start(once) and then simple progress by time
 *
*/

[System.Serializable]
public class random_rotator : MonoBehaviour 
{
	/// <summary>
	/// Static, so the scale is shared by every rotator and is not stored per object.
	/// </summary>
	[System.NonSerialized]
	public static float rotatorScale = 50f;
	private Vector3 rotationDir;
	
	public virtual void Start()
	{
		// Random value for each axis
		rotationDir = Random.insideUnitSphere * rotatorScale;
	}
	
	public virtual void Update()
	{
		this.transform.Rotate(rotationDir * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}
