/*
 * Flies the collected item's own transform to the goal panel, speeding up and shrinking on the
 * way, then destroys it.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Goal of the hidden pictures: the uncovered picture itself flies to the goal panel and is
    /// removed there.
    /// </summary>
    public class PhotopartPanelCollectingTask : PanelCollectingTask
    {
        public PhotopartPanelCollectingTask(int targetId, int need) : base(targetId, need)
        {
        }

        protected override IEnumerator Fly(CollectItemData data, Vector3 target)
        {
            Transform item = data.item;
            // With no item nothing flies, so the base class counts the item at once.
            if (!item)
            {
                yield break;
            }

            Vector3 start = item.position;
            Vector3 scale = item.localScale;
            // Speed is ten units a second with a floor of 0.4 s, so a distance of 6 takes 0.6 s
            // and a distance of 2 takes 0.4 s.
            float duration = Mathf.Max(0.4f, Vector3.Distance(start, target) / 10f);
            float time = 0f;
            while (time < duration && item)
            {
                time += Time.deltaTime;
                float t = Mathf.Clamp01(time / duration);
                // Squaring t makes the flight speed up. The scale goes from upScale times the
                // starting size down to half the starting size.
                item.position = Vector3.Lerp(start, target, t * t);
                item.localScale = Vector3.Lerp(scale * data.upScale, scale * 0.5f, t);
                yield return null;
            }

            if (item)
            {
                Object.Destroy(item.gameObject);
            }
        }
    }
}
