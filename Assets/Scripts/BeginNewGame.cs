/*
 * Hides the resume button when loaded and brings it back once a new game starts. Awake makes it
 * unclickable, hides its label and tweens it to x = 800; OnClick starts the game through
 * StartupConfig, then re-enables both and tweens it back to its local origin.
 */
using System;
using UnityEngine;

[Serializable]
public class BeginNewGame : MonoBehaviour
{
    public GameObject resumeButton;
    public UILabel resumeLabel;
    public virtual void Awake() {
        if (resumeButton) {
            // Only the existing tween's duration is used; resumeLabel must be assigned whenever
            // resumeButton is.
            var tweener = (TweenPosition)resumeButton.GetComponent(typeof(TweenPosition));
            resumeButton.collider.enabled = false;
            resumeLabel.enabled = false;
            TweenPosition.Begin(resumeButton, tweener.duration, new Vector3(800, 0, 0));
        }
    }
    public virtual void OnClick() {
        StartupConfig.StartNewGame();
        if (resumeButton) {
            var tweener = (TweenPosition)resumeButton.GetComponent(typeof(TweenPosition));
            resumeButton.collider.enabled = true;
            resumeLabel.enabled = true;
            TweenPosition.Begin(resumeButton, tweener.duration, Vector3.zero);
        }
    }
}
