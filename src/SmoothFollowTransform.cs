/*
 * Each physics step, eases this object's x and y toward the target's position plus offset and
 * keeps its own z; nothing moves while Target is null.
 */
using UnityEngine;

public class SmoothFollowTransform : MonoBehaviour
{
    [SerializeField] protected Component target;
    [SerializeField] private float smoothAmt = 5;
    [SerializeField] private Vector3 offset = new Vector3(0, 0, 0);

    protected virtual Component Target
    {
        get
        {
            return target;
        }

        set
        {
            target = value;
        }
    }

    protected virtual void FixedUpdate()
    {
        if (Target != null)
        {
            Vector3 position = transform.position;

            // The factor is smoothAmt * fixedDeltaTime, e.g. 5 * 0.02 = 0.1, so a tenth of the
            // remaining gap closes each step.
            Vector2 smoothPoint = Vector2.Lerp(position, Target.transform.position + offset, smoothAmt * Time.fixedDeltaTime);
            position.x = smoothPoint.x;
            position.y = smoothPoint.y;

            transform.position = position;
        }
    }
}
