/*
 * On click, makes tip number num the current one, highlighting its button in the tips manager.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivateTip : MonoBehaviour
{
    public int num;
    public HowToPlayTipsManager tipsManager;
    public virtual void OnClick() {
        if (tipsManager) tipsManager.ActivateTip(num);
    }
}
