/*
 * Drives one player's status panel: a computer or human icon, and for each slot an at-base or
 * finished icon, with both slot icons hidden for any other state. Slot indices outside slotIcons
 * are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class SlotStatusIcons
{
    public GameObject atBaseIcon;
    public GameObject finishedIcon;
    public virtual void SetIcon(pionekState state) {
        atBaseIcon.SetActive(state == pionekState.psAtBase);
        finishedIcon.SetActive(state == pionekState.psFinished);
    }
}
[Serializable]
public class PlayerStatusIndicator : MonoBehaviour
{
    public GameObject computerIcon;
    public GameObject humanIcon;
    public SlotStatusIcons[] slotIcons;
    public virtual void SetPlayerIcon(bool bHuman) {
        computerIcon.SetActive(!(bHuman));
        humanIcon.SetActive(bHuman);
    }
    public virtual void SetSlotIcon(int idx, pionekState state) {
        {
            if (idx >= 0 && idx < slotIcons.Length) slotIcons[idx].SetIcon(state);
        }
    }
}
