using System;
using UnityEngine;

/// <summary>
/// Bobs the object around its start position along two sine waves.
/// </summary>
[Serializable]
public class FloatingObject : MonoBehaviour
{
    public Vector2 offset;
    public Vector2 phase;
    public Vector2 speed;
    private Transform cachedTransform;
    private Vector3 startupLocation;
    private float time;
    /// <summary>
    /// Restarts the waves from time zero each time the object is enabled.
    /// </summary>
    public virtual void OnEnable() {
        time = 0;
    }
    public virtual void Start() {
        cachedTransform = transform;
        startupLocation = cachedTransform.localPosition;
    }
    public virtual void Update() {
        cachedTransform.localPosition = startupLocation + new Vector3(Mathf.Sin(time * speed.x + phase.x) * offset.x, Mathf.Sin(time * speed.y + phase.y) * offset.y, 0);
        // Uses real time, so the motion ignores slow motion, and stands still when time is paused.
        time += Mathf.Approximately(0, Time.timeScale) ? 0 : Time.deltaTime / Time.timeScale;
    }
}
