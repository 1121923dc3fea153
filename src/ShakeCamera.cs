/*
 * Jitters its object's local position by up to 0.1 on x and y for a given time, then puts it back.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    private float shakeTime;
    private Vector3 originPosition;

    public void shake(float time)
    {
        // The origin is captured only when no shake is running. A shake called during another
        // shake keeps the true rest position and only resets the remaining time; shake(0.3) with
        // 0.1 left runs 0.3 more.
        if (shakeTime <= 0)
        {
            originPosition = transform.localPosition;
        }
        shakeTime = time;
    }

    void Update()
    {
        if (shakeTime <= 0)
        {
            return;
        }
        shakeTime -= Time.deltaTime;
        if (shakeTime > 0)
        {
            transform.localPosition = originPosition + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
        }
        else
        {
            transform.localPosition = originPosition;
        }
    }
}
