/*
 * Moves its object along a quadratic Bezier curve once InitEmit is called, then calls an optional
 * callback once at the end.
 */
using UnityEngine;

public class BezierBase : MonoBehaviour
{
    private Vector3 startPoint;
    private Vector3 controlPoint;
    private Vector3 endPoint;
    private float duration;
    private float timer;
    private bool isEmit;
    private CommonWorkFlow.Callback callback;

    public void InitEmit(Vector3 start, Vector3 end, CommonWorkFlow.Callback callback, float duration)
    {
        startPoint = start;
        endPoint = end;
        // The control point is the midpoint raised by one unit. Start (0,0,0) and end (2,0,0) give
        // a control point of (1,1,0) and a midway position of (1,0.5,0).
        controlPoint = (start + end) * 0.5f + Vector3.up;
        this.callback = callback;
        this.duration = duration;
        timer = 0;
        isEmit = true;
    }

    void Update()
    {
        if (!isEmit)
        {
            return;
        }
        timer += Time.deltaTime;
        // Progress is elapsed time over duration, clamped to 0..1.
        float t = Mathf.Clamp(timer / duration, 0, 1);
        transform.position = startPoint * ((1 - t) * (1 - t)) + controlPoint * (2 * (1 - t) * t) + endPoint * (t * t);
        if (t >= 1)
        {
            // The flag is cleared before the callback runs, so the callback may start a new
            // flight.
            isEmit = false;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
