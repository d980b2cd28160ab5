/*
 * On click, asks the tips manager to step to the next tip, wrapping past the last one.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivateNextTip : MonoBehaviour
{
    public HowToPlayTipsManager tipsManager;
    public virtual void OnClick() {
        if (tipsManager) tipsManager.ActivateNextTip();
    }
}
