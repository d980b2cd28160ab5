/*
 * Starts a menu screen's entry animation: every group-0 tween found under menuScreen is reset and
 * played forward from its start, and entries that are not tweeners are skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class OnFinishLoad : MonoBehaviour
{
    public GameObject menuScreen;
    public virtual void BeginPlay() {
        var tweens = menuScreen.GetComponentsInChildren(typeof(UITweener));
        UITweener tweener;
        {
            var index = 0;
            for (int count = tweens.Length; index < count; index++) {
                tweener = tweens[index] as UITweener;
                if (tweener != null && tweener.tweenGroup == 0) {
                    tweener.Reset();
                    tweener.Play(true);
                }
            }
        }
    }
}
