/*
 * On click, enables or disables the assigned camera according to state, if a camera is assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivateCameraOnClick : MonoBehaviour
{
    public bool state;
    public Camera target;
    public virtual void OnClick() {
        if (target) target.enabled = state;
    }
}
