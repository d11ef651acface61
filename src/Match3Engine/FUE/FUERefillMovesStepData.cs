/*
 * Returns the world position of the out-of-moves window's play button as the mask target, dropping
 * the z coordinate.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUERefillMovesStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            var outOfMoves = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
            var item = outOfMoves.PlayButtonTransform;
            return item.position;
        }
    }
}
