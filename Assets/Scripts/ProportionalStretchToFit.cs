/*
 * At start, stretches this object across the screen's longer side keeping its aspect ratio, then
 * converts pixels to UI units by activeHeight over screen height; a 2 by 1 scale on 1920x1080
 * becomes 1920 by 960 pixels.
 */
using System;
using UnityEngine;

[Serializable]
public class ProportionalStretchToFit : MonoBehaviour
{
    public UIRoot root;
    public virtual void Start() {
        var localScale = transform.localScale;
        if (Screen.width >= Screen.height) {
            localScale.y = localScale.y * ((float)Screen.width / localScale.x);
            localScale.x = Screen.width;
        } else {
            localScale.x = localScale.x * ((float)Screen.height / localScale.y);
            localScale.y = Screen.height;
        }
        float scale = root.activeHeight / (float)Screen.height;
        localScale.x = localScale.x * scale;
        localScale.y = localScale.y * scale;
        transform.localScale = localScale;
    }
}
