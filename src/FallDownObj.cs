/*
 * Tweens its object down to a given local y over half a second, keeping its x and setting z to
 * zero.
 */
using DG.Tweening;
using UnityEngine;

public class FallDownObj : MonoBehaviour
{
    public void Emite(float floorY)
    {
        transform.DOLocalMove(new Vector3(transform.localPosition.x, floorY, 0), 0.5f);
    }
}
