/*
 * Shows a localized status message that slides in, stays, slides out and resets, run by a
 * four-state machine in LateUpdate. ShowText only stores the text, size and rotation; the hidden
 * state takes them on the next LateUpdate. Each later state counts deltaTime down: animTime
 * sliding to the tweener's origin, waitTime visible, animTime sliding to endOffset.
 */
using System;
using UnityEngine;

[Serializable]
public class HUDStatusInfo : MonoBehaviour
{
    public float animTime;
    public Vector3 beginOffset;
    public Vector3 endOffset;
    public UILabel messageBox;
    public Vector2 textScale;
    public TweenPosition tweener;
    public float waitTime;
    private Quaternion angle;
    private float deltaTime;
    private string message;
    private StatusInfoState state;
    private float textSize;
    /// <summary>
    /// Free-look, player-switch and any other mode use no rotation; side-switch and top views use
    /// the team's rotation.
    /// </summary>
    public static Quaternion CalcTextAngle(CameraMode cameraMode, teamName team) {
        switch (cameraMode) {
            case CameraMode.CM_FreeLook: {
                return CameraDirector.Quat0;
            }
            case CameraMode.CM_PlayerSwitch: {
                return CameraDirector.Quat0;
            }
            case CameraMode.CM_SideSwitch: {
                return HUDStatusInfo.GetTextAngle(team);
            }
            case CameraMode.CM_TopView: {
                return HUDStatusInfo.GetTextAngle(team);
            }
            default:
            {
                return CameraDirector.Quat0;
            }
        }
    }
    /// <summary>
    /// Maps each team to one of CameraDirector's fixed rotations; teams not listed fall back to
    /// Quat0.
    /// </summary>
    public static Quaternion GetTextAngle(teamName team) {
        if (team == teamName.greenTeam) return CameraDirector.Quat0;
        if (team == teamName.yellowTeam) return CameraDirector.QuatZ90CCW;
        if (team == teamName.blueTeam) return CameraDirector.QuatZ180CW;
        if (team == teamName.redTeam) return CameraDirector.QuatZ90CW;
        return CameraDirector.Quat0;
    }
    public virtual void Awake() {
        angle = CameraDirector.Quat0;
        deltaTime = 0;
        message = null;
        state = StatusInfoState.SIS_Hidden;
        textSize = 0;
    }
    public virtual float CalcTextScale(CameraMode cameraMode, teamName team) {
        switch (cameraMode) {
            case CameraMode.CM_FreeLook: {
                return textScale.x;
            }
            case CameraMode.CM_PlayerSwitch: {
                return textScale.x;
            }
            case CameraMode.CM_SideSwitch: {
                return GetTextScale(team);
            }
            case CameraMode.CM_TopView: {
                return GetTextScale(team);
            }
            default:
            {
                return textScale.x;
            }
        }
    }
    /// <summary>
    /// Green and blue use textScale.x, yellow and red textScale.y, any other team x.
    /// </summary>
    public virtual float GetTextScale(teamName team) {
        if (team == teamName.greenTeam) return textScale.x;
        if (team == teamName.yellowTeam) return textScale.y;
        if (team == teamName.blueTeam) return textScale.x;
        if (team == teamName.redTeam) return textScale.y;
        return textScale.x;
    }
    public virtual void LateUpdate() {
        switch (state) {
            case StatusInfoState.SIS_Hidden: {
                // A request is taken only while hidden; ShowText calls made while a message shows
                // overwrite each other, and the last one appears after the slide-out.
                if (!(message == null) && message.Length > 0) {
                    deltaTime = animTime;
                    state = StatusInfoState.SIS_AnimIn;
                    TweenPosition.Begin(tweener.gameObject, animTime, Vector3.zero);
                    messageBox.text = message;
                    messageBox.transform.localScale = new Vector3(textSize, textSize, 1);
                    transform.localRotation = angle;
                    message = null;
                }
                break;
            }
            case StatusInfoState.SIS_AnimIn: {
                // Counts scaled frame time, so the sequence halts while timeScale is 0.
                deltaTime -= Time.deltaTime;
                if (!(deltaTime > 0)) {
                    deltaTime = waitTime;
                    state = StatusInfoState.SIS_Visible;
                }
                break;
            }
            case StatusInfoState.SIS_Visible: {
                deltaTime -= Time.deltaTime;
                if (!(deltaTime > 0)) {
                    deltaTime = animTime;
                    state = StatusInfoState.SIS_AnimOut;
                    TweenPosition.Begin(tweener.gameObject, animTime, endOffset);
                }
                break;
            }
            case StatusInfoState.SIS_AnimOut: {
                deltaTime -= Time.deltaTime;
                if (!(deltaTime > 0)) {
                    state = StatusInfoState.SIS_Hidden;
                    // Stopping the tweener before moving it back makes the next slide-in start
                    // from beginOffset.
                    tweener.enabled = false;
                    tweener.transform.localPosition = beginOffset;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Cancels any message showing or pending and returns the box straight to the hidden state.
    /// </summary>
    public virtual void ResetText() {
        deltaTime = 0;
        state = StatusInfoState.SIS_Hidden;
        tweener.enabled = false;
        tweener.transform.localPosition = beginOffset;
        message = null;
    }
    /// <summary>
    /// inMessage is a key for Language.Get; the size is inTextSize times the mode and team scale,
    /// e.g. 1.5 × 0.8 gives 1.2.
    /// </summary>
    public virtual void ShowText(string inMessage, float inTextSize, CameraMode cameraMode, teamName team) {
        angle = CalcTextAngle(cameraMode, team);
        message = Language.Get(inMessage);
        textSize = inTextSize * CalcTextScale(cameraMode, team);
    }
}
