/*
 * Awake keeps this object active only when the running platform is listed in platforms; an empty
 * list always deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class EnableOnPlatform : MonoBehaviour {
	public RuntimePlatform[] platforms;

	public virtual void Awake() {
		foreach (RuntimePlatform platform in platforms) {
			if (platform == Application.platform) {
				this.gameObject.SetActive(true);
				return;
			}
		}
		this.gameObject.SetActive(false);
	}
}
