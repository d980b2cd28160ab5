/*
 * A menu screen shown or hidden by playing every group-0 tween under it forward or backward. The
 * static currentMenuScreen holds the screen last shown or enabled at startup, for screen
 * switching. Start gathers the tweens, so Show needs Start to have run first.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuScreen : MonoBehaviour
{
    public bool enabledOnStartup;
    private bool bIsShown;
    private UITweener[] widgets;
    [NonSerialized()]
    private static MenuScreen currentMenuScreen;
    public static MenuScreen GetCurrentMenuScreen() {
        return currentMenuScreen;
    }
    public virtual void Show(bool bShow, bool bInstantShow) {
        // An instant change drives each tween to its end, 1 shown and 0 hidden, sends its finish
        // message itself and disables it; when the state already matches, tweens play normally
        // instead.
        if (bInstantShow && bIsShown != bShow) {
            {
                var index = 0;
                var tweens = widgets;
                for (int count = widgets.Length; index < count; index++) if (tweens[index] != null && tweens[index].tweenGroup == 0) {
                    tweens[index].Reset();
                    tweens[index].Play(bShow);
                    tweens[index].Sample(!bShow ? 0 : 1, true);
                    if (tweens[index].eventReceiver != null && tweens[index].callWhenFinished != null && tweens[index].callWhenFinished.Length != 0) tweens[index].eventReceiver.SendMessage(tweens[index].callWhenFinished, tweens[index], SendMessageOptions.DontRequireReceiver);
                    tweens[index].enabled = false;
                }
            }
        } else {
            {
                var index = 0;
                var tweens = widgets;
                for (int count = tweens.Length; index < count; index++) if (tweens[index] != null && tweens[index].tweenGroup == 0) tweens[index].Play(bShow);
            }
        }
        if (bShow) currentMenuScreen = this;
        bIsShown = bShow;
        // Lets other components on this object react to the change, such as OnShowHowToPlayScreen.
        gameObject.SendMessage("OnShowMenuScreen", bShow, SendMessageOptions.DontRequireReceiver);
    }
    public virtual void Start() {
        var components = gameObject.GetComponentsInChildren(typeof(UITweener));
        widgets = new UITweener[components.Length];
        for (int i = 0; i < components.Length; i++) widgets[i] = (components[i] as UITweener);
        // Hidden screens reset their tweens and play them backward so they start hidden.
        if (!enabledOnStartup) {
            gameObject.SetActive(false);
            {
                var index = 0;
                var tweens = widgets;
                for (int count = tweens.Length; index < count; index++) {
                    tweens[index].Reset();
                    tweens[index].Play(false);
                }
            }
        } else {
            gameObject.SetActive(true);
            currentMenuScreen = this;
        }
        bIsShown = enabledOnStartup;
    }
}
