/*
 * Destroys its own game object when the inherited fade-out ends.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusFadeComponent : FadeComponent
{
    public override void OnFadeOutEnd()
    {
        UnityEngine.Object.Destroy(gameObject);
    }
}
