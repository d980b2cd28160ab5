/*
 * Lays out the indicators of active players in a column, offset apart and centered on
 * startupPosition, hides those of teams that are off, and sets the button collider's height to
 * cover them.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerStatusOrganizer : MonoBehaviour
{
    public BoxCollider buttonCollider;
    public GameObject[] edges;
    public float offset;
    public float startupPosition;
    public PlayerStatusIndicator[] statusIcons;
    public virtual void Organize(playerObj_container[] players) {
        var totalActive = 0;
        {
            var index = 0;
            for (int count = players.Length; index < count; index++) if (players[index].plState != teamState.teamOff) totalActive++;
        }
        var totalWidth = offset * totalActive;
        var sz = buttonCollider.size;
        sz.y = totalWidth;
        buttonCollider.size = sz;
        // E.g. 3 active, offset 40, startupPosition 0: icons at -60, -20, 20, collider height 120;
        // players, edges and statusIcons share indices.
        float localStartY = startupPosition - offset * totalActive * 0.5f;
        var shownCount = 0;
        for (int i = 0; i < statusIcons.Length; i++) if (players[i].plState == teamState.teamOff) {
            edges[i].SetActive(false);
            statusIcons[i].gameObject.SetActive(false);
        } else {
            var iconPosition = new Vector3(0f, localStartY + offset * shownCount++, 0);
            edges[i].SetActive(true);
            edges[i].transform.localPosition = iconPosition;
            statusIcons[i].gameObject.SetActive(true);
            statusIcons[i].SetPlayerIcon(players[i].plState == teamState.teamHuman);
            statusIcons[i].transform.localPosition = iconPosition;
        }
    }
}
