/*
 * Whenever its menu screen is shown or hidden, reapplies the current tip.
 */
using System;
using UnityEngine;

[Serializable]
public class OnShowHowToPlayScreen : MonoBehaviour
{
    public HowToPlayTipsManager tipsManager;
    public virtual void OnShowMenuScreen(bool bShow) {
        if (tipsManager) tipsManager.Init();
    }
}
