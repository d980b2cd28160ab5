using System;
using UnityEngine;

/// <summary>
/// Fills in the end-of-game rankings and switches to the stats screen.
/// </summary>
[Serializable]
public class EndOfGame : MonoBehaviour
{
    public GotoMenuScreenButton gotoScreenButton;
    public PlayerRankActivator[] rankActivators;
    public GameObject resumeButton;
    public virtual void ShowStatsScreen(gameplay_manager gm) {
        var bTemp = false;
        // Always covers four players. A finished player gets place finishedAt + 1, an off player
        // gets 0 (no rank, dark status), and anyone else gets 5.
        for (int i = 0; i <= 3; i++) {
            var ri = i;
            if (gm.players[ri].plState == teamState.teamFinished) {
                rankActivators[ri].SetActive(gm.players[ri].finishedAt + 1);
                bTemp = true;
            } else if (gm.players[ri].plState == teamState.teamOff) rankActivators[ri].SetActive(0); else rankActivators[ri].SetActive(5);
        }
        // If nobody was marked finished, the team that the finished-team lookup returns is shown
        // as first; -1 means no team.
        if (!bTemp) {
            var firstFree = gm.pm.FindFirstFinishedTeamIndex();
            if (firstFree != -1) rankActivators[firstFree].SetActive(1);
        }
        if (gotoScreenButton) StartCoroutine_Auto(gotoScreenButton.SwitchScreen());
        // Hides the resume button like the startup hide, but leaves its label as it is.
        if (resumeButton) {
            var tweener = (TweenPosition)resumeButton.GetComponent(typeof(TweenPosition));
            resumeButton.collider.enabled = false;
            TweenPosition.Begin(resumeButton, tweener.duration, new Vector3(800, 0, 0));
        }
    }
}
