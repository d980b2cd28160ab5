/*
 * Shows only the rank object for place, where place 1 is ranks[0]; place 0 or below blacks out
 * status, otherwise it turns white, with alpha kept.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerRankActivator : MonoBehaviour
{
    public GameObject[] ranks;
    public UIWidget status;
    public virtual void SetActive(int place) {
        for (int i = 1; i <= ranks.Length; i++) if (ranks[i - 1] != null) ranks[i - 1].SetActive(i == place);
        if (status != null) status.color = place <= 0 ? new Color(0, 0, 0, status.color.a) : new Color(1, 1, 1, status.color.a);
    }
}
