/*
 * Switches the camera director to this button's mode and forwards the click to targetButton. A
 * mode change is allowed only after a forward tween has finished. When a reverse tween finishes,
 * the button stays active only if its mode is the current one, so only that mode's button remains.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeCameraModeButton : MonoBehaviour
{
    public CameraMode mode;
    public GameObject targetButton;
    private bool bAllowChangeMode;
    private CameraDirector cameraDirector;
    public virtual void OnClick() {
        if (bAllowChangeMode) cameraDirector.ChangeCameraMode(mode);
        if (targetButton) targetButton.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
    public virtual void OnFinishTween(UITweener tweener) {
        if (tweener.direction == AnimationOrTween.Direction.Reverse) gameObject.SetActive(mode == cameraDirector.GetCameraMode());
        bAllowChangeMode = tweener.direction == AnimationOrTween.Direction.Forward;
    }
    public virtual void Start() {
        bAllowChangeMode = false;
        cameraDirector = gameplay_manager.instance.cameraDirector;
        gameObject.SetActive(mode == cameraDirector.GetCameraMode());
    }
}
