using System;
using UnityEngine;

/// <summary>
/// Pairs a button widget with the camera mode it selects.
/// </summary>
[Serializable]
public class ButtonData
{
    public UIWidget button;
    public CameraMode mode;
}
/// <summary>
/// Keeps the button for the current camera mode drawn above the others, and toggles the button
/// group with an automatic hide.
/// </summary>
[Serializable]
public class CameraModeButtonsShuffle : MonoBehaviour
{
    ///<summary>
    /// The number of seconds after which buttons will be automatically hidden.
    ///</summary>
    public float autoHideDelay;
    public ButtonData[] buttons;
    ///<summary>
    /// The initial 'depth' value for buttons.
    ///</summary>
    public int initialDepth;
    private float autoHideDeltaTime;
    private bool bHidden;
    private CameraDirector cameraDirector;
    /// <summary>
    /// Each click toggles the shown state and restarts the auto-hide countdown.
    /// </summary>
    public virtual void OnClick() {
        bHidden = !bHidden;
        autoHideDeltaTime = autoHideDelay;
        this.Shuffle(cameraDirector.GetCameraMode());
    }
    public virtual void Start() {
        autoHideDeltaTime = 0;
        bHidden = true;
        cameraDirector = gameplay_manager.instance.cameraDirector;
        this.Shuffle(cameraDirector.GetCameraMode());
    }
    public virtual void Update() {
        // Divides by timeScale so the countdown runs in real time; it stands still when time is
        // paused.
        autoHideDeltaTime -= Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale;
        // Sends itself a click to hide once the delay runs out, only while the buttons are shown.
        if (!bHidden && !(autoHideDeltaTime > 0)) gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The current mode gets depth initialDepth + buttons.Length, and the rest count up from
    /// initialDepth. With four buttons and initialDepth 10, the current mode gets 14 and the others
    /// get 10, 11 and 12.
    /// </summary>
    private void Shuffle(CameraMode mode) {
        var nextOtherDepth = initialDepth;
        for (int i = 0; i < buttons.Length; i++) {
            var buttonInfo = buttons[i];
            buttonInfo.button.depth = buttonInfo.mode == mode ? (initialDepth + buttons.Length) : nextOtherDepth++;
        }
    }
}
