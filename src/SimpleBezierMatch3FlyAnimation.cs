using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies an object along a quadratic Bezier curve from where it is, bent towards p1, to the
/// target, scaling it on the way.
/// </summary>
public class SimpleBezierMatch3FlyAnimation : MonoBehaviour
{
    /// <summary>
    /// Returns the flight time, which is duration.
    /// </summary>
    public float FlyTo(Vector3 targetPosition, Vector3 p1, Vector2 scale, float duration)
    {
        Vector3 p0 = transform.position;
        float t = 0f;
        DOTween.To(() => t, x =>
        {
            t = x;
            float u = 1f - t;
            transform.position = u * u * p0 + 2f * u * t * p1 + t * t * targetPosition;
        }, 1f, duration).SetEase(Ease.Linear);
        transform.DOScale(new Vector3(scale.x, scale.y, 1f), duration);
        return duration;
    }
}
