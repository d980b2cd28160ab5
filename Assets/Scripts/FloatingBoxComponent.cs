/*
 * Each frame places this UI box at the screen position of anchorPoint as seen by gameCamera, in
 * UI-root units centered on the screen. In attach-to-edge mode the box slides along the line from
 * the center through that point until it meets the screen edge; in clamp mode it is only kept
 * inside; other modes leave it at the projected point.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatingBoxComponent : MonoBehaviour
{
    public Vector3 anchorPoint;
    public ClampMode clampMode;
    public Camera gameCamera;
    public UIRoot uiRoot;
    [NonSerialized()]
    private static Vector3 UpVector = new Vector3(0, 1, 0);
    public virtual void Update() {
        // Half the screen in UI units: manualHeight 720 on a 1920x1080 screen gives factor 1/3, so
        // the rectangle spans -640..640 by -360..360.
        float factor = (float)uiRoot.manualHeight / Screen.height * 0.5f;
        Rect rect;
        rect = new Rect();
        rect.xMax = Screen.width * factor;
        rect.yMax = Screen.height * factor;
        rect.xMin = -rect.xMax;
        rect.yMin = -rect.yMax;
        var localScale = transform.localScale * 0.5f;
        var pointInWorld = gameCamera.WorldToViewportPoint(anchorPoint);
        var screenPoint = new Vector3((pointInWorld.x - 0.5f) * rect.width, (pointInWorld.y - 0.5f) * rect.height, 0);
        if (clampMode == ClampMode.CM_AttachToEdge) {
            float cornerX;
            if (!(screenPoint.x >= 0)) cornerX = -localScale.x; else cornerX = localScale.x;
            float cornerY;
            if (!(screenPoint.y >= 0)) cornerY = -localScale.y; else cornerY = localScale.y;
            var corner = new Vector3(cornerX, cornerY, 0);
            // Compares the direction of the box's outer corner with the screen's corner diagonal;
            // steeper means the top or bottom edge is met first.
            var dot0 = Mathf.Abs(Vector3.Dot(Vector3.Normalize(screenPoint + corner), UpVector));
            var dot1 = Vector3.Dot(Vector3.Normalize(new Vector3(rect.xMax, rect.yMax, 0)), UpVector);
            float ratio = 0;
            if (!(dot0 <= dot1)) {
                ratio = screenPoint.x / screenPoint.y;
                screenPoint.y = screenPoint.y >= 0 ? rect.yMax - localScale.y : rect.yMin + localScale.y;
                screenPoint.x = ratio * screenPoint.y;
            } else {
                ratio = screenPoint.y / screenPoint.x;
                screenPoint.x = screenPoint.x >= 0 ? rect.xMax - localScale.x : rect.xMin + localScale.x;
                screenPoint.y = ratio * screenPoint.x;
            }
        } else if (clampMode == ClampMode.CM_Clamp) {
            // Keeps the whole box inside by leaving half its scale as a margin on each side.
            screenPoint.x = Mathf.Clamp(screenPoint.x, rect.xMin + localScale.x, rect.xMax - localScale.x);
            screenPoint.y = Mathf.Clamp(screenPoint.y, rect.yMin + localScale.y, rect.yMax - localScale.y);
        }
        transform.localPosition = screenPoint;
    }
}
