/*
 * Destroys its own game object once the audio source stops playing; PrepareToDie stops the sound
 * so that happens next frame.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class sounds_dieOnEnd : MonoBehaviour
{
	// Constructors
	public sounds_dieOnEnd() {
	}


	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if(!audio.isPlaying)
			Object.Destroy(gameObject);
	}
	
	public virtual void PrepareToDie()
	{
		audio.Stop();
	}

	public virtual void Main()
	{
	}
}
