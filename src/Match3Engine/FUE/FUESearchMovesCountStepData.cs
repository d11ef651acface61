/*
 * Returns the world-space centre of the HUD moves label, found by transforming its local rect
 * centre, as the mask target.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchMovesCountStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            var item = MonoSingleton<HUDController>.Instance.ProgressPanel.MovesCountLabel.rectTransform;
            return item.TransformPoint(item.rect.center);
        }
    }
}
