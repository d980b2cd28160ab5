/*
 * Fills the end-of-game stats screen with each team's place, switches to it, and pushes the resume
 * button away with its collider off.
 */
using System;
using UnityEngine;

[Serializable]
public class EndOfGame : MonoBehaviour
{
    public GotoMenuScreenButton gotoScreenButton;
    public PlayerRankActivator[] rankActivators;
    public GameObject resumeButton;
    public virtual void ShowStatsScreen(gameplay_manager gm) {
        var bAnyFinished = false;
        // Exactly four teams are read, so players and rankActivators need four entries; finished
        // teams show finishedAt + 1 (0 gives place 1), teams that are off show none, the rest
        // place 5.
        for (int i = 0; i <= 3; i++) {
            if (gm.players[i].plState == teamState.teamFinished) {
                rankActivators[i].SetActive(gm.players[i].finishedAt + 1);
                bAnyFinished = true;
            } else if (gm.players[i].plState == teamState.teamOff) rankActivators[i].SetActive(0); else rankActivators[i].SetActive(5);
        }
        // With no finished team, the index from FindFirstFinishedTeamIndex, unless -1, is shown as
        // first.
        if (!bAnyFinished) {
            var firstFinished = gm.pm.FindFirstFinishedTeamIndex();
            if (firstFinished != -1) rankActivators[firstFinished].SetActive(1);
        }
        if (gotoScreenButton) StartCoroutine_Auto(gotoScreenButton.SwitchScreen());
        if (resumeButton) {
            var tweener = (TweenPosition)resumeButton.GetComponent(typeof(TweenPosition));
            resumeButton.collider.enabled = false;
            TweenPosition.Begin(resumeButton, tweener.duration, new Vector3(800, 0, 0));
        }
    }
}
