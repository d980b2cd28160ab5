/*
 * When a tween reports it has finished, shows or hides target according to state; the tweener
 * argument is not used.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivateOnTween : MonoBehaviour
{
    public bool state;
    public GameObject target;
    public virtual void OnFinishTween(UITweener tweener) {
        if (target) target.SetActive(state);
    }
}
