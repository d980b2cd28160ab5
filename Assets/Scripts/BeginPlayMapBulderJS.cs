/*
 * Animates an object into the local position and scale it had at Awake. Play moves it 4 to 8 units
 * up or down and shrinks it almost to nothing. After a delay, a coroutine eases it back with
 * SmoothDamp. Any SpringJoint is held at zero spring, with the rigidbody kinematic, until the
 * object arrives, so Awake must run before Play.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BeginPlayMapBulderJS : MonoBehaviour
{
    [NonSerialized]
    public static Vector2 animDurationRange = new Vector2(0.075f, 0.225f);

    [NonSerialized]
    public static Vector2 offsetRange = new Vector2(4f, 8f);

    [NonSerialized]
    public static Vector3 startupScale = new Vector3(0.001f, 0.001f, 0.001f);

    float animDuration;

    Vector3 destinationPosition;

    Vector3 destinationScale;

    Transform transformCache;

    Vector3 velocityPosition;

    Vector3 velocityScale;

    SpringJoint joint;

    float springForce;

    float delay;

    public virtual void Play()
    {
        animDuration = UnityEngine.Random.Range(BeginPlayMapBulderJS.animDurationRange.x, BeginPlayMapBulderJS.animDurationRange.y);
        velocityPosition = Vector3.zero;
        velocityScale = Vector3.zero;
        // The offset is straight up or down, with about even odds for each.
        transformCache.localPosition += UnityEngine.Random.Range(BeginPlayMapBulderJS.offsetRange.x, BeginPlayMapBulderJS.offsetRange.y) * (((UnityEngine.Random.value <= 0.5f) ? Vector3.down : Vector3.up));
        transformCache.localScale = BeginPlayMapBulderJS.startupScale;
        // The spring strength is saved and set to zero so the joint does not pull during the
        // animation; CoUpdate restores it.
        if (joint)
        {
            rigidbody.isKinematic = true;
            springForce = joint.spring;
            joint.spring = 0f;
        }
        // The delay grows with local x: at x = 2.7, it is 2.7 / 0.27 / 10 + 0.25 = 1.25 s.
        delay = ((transformCache.localPosition.x / 0.27f) / 10f) + 0.25f;
        StartCoroutine(CoUpdate());
    }

    public virtual void Awake()
    {
        transformCache = transform;
        destinationPosition = transformCache.localPosition;
        destinationScale = transformCache.localScale;
        joint = ((SpringJoint)GetComponent(typeof(SpringJoint)));
    }

    public virtual IEnumerator CoUpdate()
    {
        yield return new WaitForSeconds(delay);
        // Unity's Vector3 equality is approximate, so the loop ends within a small tolerance; the
        // assignments after it snap position and scale to their exact targets.
        while (transformCache.localPosition != destinationPosition)
        {
            transformCache.localPosition = Vector3.SmoothDamp(transformCache.localPosition, destinationPosition, ref velocityPosition, animDuration);
            transformCache.localScale = Vector3.SmoothDamp(transformCache.localScale, destinationScale, ref velocityScale, animDuration);
            yield return typeof(WaitForEndOfFrame);
        }
        transformCache.localPosition = destinationPosition;
        transformCache.localScale = destinationScale;
        if (joint)
        {
            rigidbody.isKinematic = false;
            joint.spring = springForce;
        }
    }

    public virtual void Main()
    {
    }
}
