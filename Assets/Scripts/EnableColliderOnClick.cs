/*
 * On click, sets every non-null collider in target to enabled or disabled according to state,
 * skipping null entries.
 */
using System;
using UnityEngine;

[Serializable]
public class EnableColliderOnClick : MonoBehaviour
{
    public bool state;
    public Collider[] target;
    public virtual void OnClick() {
        {
            var index = 0;
            var colliders = target;
            for (int count = colliders.Length; index < count; index++) if (colliders[index] != null) colliders[index].enabled = state;
        }
    }
}
