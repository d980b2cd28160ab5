/*
 * On click, asks the tips manager to step back one tip, wrapping before the first one.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivatePrevTip : MonoBehaviour
{
    public HowToPlayTipsManager tipsManager;
    public virtual void OnClick() {
        if (tipsManager) tipsManager.ActivatePrevTip();
    }
}
