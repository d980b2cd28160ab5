/*
 * After this camera renders, the gameplay manager singleton draws its selection targets.
 */
using UnityEngine;

[System.Serializable]
public class CameraPostRender : MonoBehaviour {
	public virtual void OnPostRender() {
		gameplay_manager.instance.DrawSelectionTargets();
	}
}
