/*
 * On click, tweens target so its x lines up with this button, measured relative to target's
 * parent, and tweens its width to size, both over duration.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSpeedSlider : MonoBehaviour
{
    public float duration;
    public float size;
    public GameObject target;
    public virtual void OnClick() {
        if (target) {
            var localPos = target.transform.localPosition;
            localPos.x = transform.localPosition.x - target.transform.parent.localPosition.x;
            TweenPosition.Begin(target, duration, localPos);
            var localScale = target.transform.localScale;
            localScale.x = size;
            TweenScale.Begin(target, duration, localScale);
        }
    }
}
