/*
 * Moves the object along a cubic Bezier curve sampled into ten points, with both control points
 * 1.5 units above the start, and scales it from its current scale to the target scale on the way;
 * FlyTo returns the flight time, so callers can wait for the arrival.
 */
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// An item flying to where it counts, along a curve that first rises a little, at a steady
    /// speed.
    /// </summary>
    public class ChipFlyAnimation : FlyAnimation
    {
        public float speed = 12f;
        public float minDuration = 0.3f;

        public override float FlyTo(Vector3 pos, Vector3 scale, float timeScale = 1f)
        {
            Vector3 start = transform.position;
            // Example: a distance of 6 at speed 12 gives 0.5 s; a distance of 2 gives 0.17 s,
            // which is raised to minDuration 0.3. The result is then multiplied by timeScale.
            float duration = Mathf.Max(minDuration, Vector3.Distance(start, pos) / speed) * timeScale;
            Vector3 control = start + Vector3.up * 1.5f;
            Vector3[] path = new Vector3[10];
            SimpleBezierPath.GetPath(start, control, control, pos, ref path);
            StartCoroutine(FlyRoutine(path, duration, transform.localScale, scale));
            return duration;
        }

        System.Collections.IEnumerator FlyRoutine(Vector3[] path, float duration, Vector3 startScale, Vector3 endScale)
        {
            float time = 0f;
            while (time < duration)
            {
                time += Time.deltaTime;
                // t runs from 0 to 9 across the nine segments; index is capped at 8, so that index
                // + 1 stays in the array when t reaches 9.
                float t = Mathf.Clamp01(time / duration) * (path.Length - 1);
                int index = Mathf.Min(path.Length - 2, (int)t);
                transform.position = Vector3.Lerp(path[index], path[index + 1], t - index);
                transform.localScale = Vector3.Lerp(startScale, endScale, time / duration);
                yield return null;
            }
            // Snaps to the exact end point and scale, which the last frame may not reach.
            transform.position = path[path.Length - 1];
            transform.localScale = endScale;
        }
    }
}
