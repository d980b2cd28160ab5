/*
 * Keeps one how-to-play tip current: its button shows the active variant and every other button
 * the inactive one, while each tip's tweens play forward for the current tip and backward for the
 * rest. Next and previous wrap around, e.g. with 4 tips next from 3 gives 0.
 */
using System;
using UnityEngine;

[Serializable]
public class TipButton
{
    public GameObject active;
    public GameObject inactive;
}
[Serializable]
public class TipObject
{
    public GameObject gameObject;
    public UITweener[] tweens;
}
[Serializable]
public class HowToPlayTipsManager : MonoBehaviour
{
    public TipButton[] buttons;
    public TipObject[] tips;
    private int currentTipNum;
    protected virtual void Awake() {
        currentTipNum = 0;
    }
    public virtual void ActivateNextTip() {
        if (++currentTipNum >= tips.Length) currentTipNum = 0;
        this.ActivateTip(currentTipNum);
    }
    public virtual void ActivatePrevTip() {
        if (--currentTipNum < 0) currentTipNum = tips.Length - 1;
        this.ActivateTip(currentTipNum);
    }
    public virtual void ActivateTip(int tipIndex) {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].active.SetActive(i == tipIndex);
            buttons[i].inactive.SetActive(!(i == tipIndex));
        }
        for (int i = 0; i < tips.Length; i++) {
            // Only the chosen tip is activated; others stay active so their tweens can play in
            // reverse.
            if (i == tipIndex) tips[i].gameObject.SetActive(true);
            {
                var index = 0;
                var tweens = tips[i].tweens;
                for (int count = tweens.Length; index < count; index++) tweens[index].Play(i == tipIndex);
            }
        }
        currentTipNum = tipIndex;
    }
    public virtual void Init() {
        this.ActivateTip(currentTipNum);
    }
}
