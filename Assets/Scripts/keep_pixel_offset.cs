using UnityEngine;

/*
 * Simply keep some pixels off the edge, no matter what mobile device or resolution it is.
 * 
 * Attach to a GUITexture. Move and scale with a transform if you want (if not, why use GUI?).
*/

[System.Serializable]
public class keep_pixel_offset : MonoBehaviour 
{
	// Constructors
	public keep_pixel_offset() {
	}

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		// Nothing is moved until scaleFrom is set, so an unassigned scale source leaves the
		// texture where the editor put it.
		if (scaleFrom) {
			if (scaleFrom.localScale.x != 0) {
				// Pixels become a screen fraction, then are divided by the parent scale; 10 px on
				// a 1000 px wide screen under scale 0.5 gives 0.02.
				float tx = offset_x / Screen.width / scaleFrom.localScale.x ;
				Vector3 position = this.transform.localPosition ;
				position.x = tx ;
				this.transform.localPosition = position ;
			}
			
			// Each axis is skipped on its own when its scale is zero, which avoids a division by
			// zero.
			if (scaleFrom.localScale.y != 0) {
				float ty = offset_y / Screen.height / scaleFrom.localScale.y;
				Vector3 position = this.transform.localPosition ;
				position.y = ty ;
				this.transform.localPosition = position ;
			}	
		}
	}
	
	public float offset_x = 0f;
	
	public float offset_y = 0f;

	public Transform scaleFrom;

	public virtual void Main()
	{
	}
}
