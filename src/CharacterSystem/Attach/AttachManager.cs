/*
 * Moves a transform onto one of a list of attach points, or back off them to the scene root. It
 * either snaps or tweens with DOTween, and the speed argument is used as the tween duration in
 * seconds.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace CharacterSystem.Attach
{
    public class AttachManager : MonoBehaviour
    {
        public List<Transform> points;

        public void Attach(int index, Transform target, Vector3 localPosition, float speed, Ease ease = Ease.Linear)
        {
            Transform point = points[index];
            // Catches an empty or destroyed slot in the list; an index outside the list throws
            // before reaching this check.
            if (point == null)
            {
                Debug.LogError($"Not find Attach point index = {index}");
                return;
            }
            
            // SetParent keeps world position, so the target starts where it was and then moves to
            // localPosition relative to the point.
            target.SetParent(point);
            // A speed of zero or less snaps at once; a positive value is the duration, so 2 takes
            // twice as long as 1.
            if(speed > 0)
            {
                target.DOLocalMove(localPosition, speed).SetEase(ease);
            }
            else
            {
                target.transform.localPosition = localPosition;
            }
        }

        public void Detach(Transform target, Vector3 worldPosition, float speed, Ease ease = Ease.Linear)
        {
            target.SetParent(null);
            if(speed > 0)
            {
                target.DOMove(worldPosition, speed).SetEase(ease);
            }
            else
            {
                target.transform.position = worldPosition;
            }
        }
    }
}
