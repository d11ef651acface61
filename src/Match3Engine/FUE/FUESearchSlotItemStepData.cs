/*
 * Gives a fixed slot coordinate set in the inspector; the show-item action matches it against slot
 * x and y.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchSlotItemStepData : FUESearchItemStepData
    {
        [SerializeField]
        protected Vector2 slotPosition;

        public override Vector2 GetPosition()
        {
            return slotPosition;
        }
    }
}
