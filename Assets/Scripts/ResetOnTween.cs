/*
 * When any tween finishes in resetDirection, plays target forward, whichever tweener finished.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetOnTween : MonoBehaviour
{
    public AnimationOrTween.Direction resetDirection;
    public UITweener target;
    public virtual void OnFinishTween(UITweener tweener) {
        if (target && tweener.direction == resetDirection) target.Play(true);
    }
}
