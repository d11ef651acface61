/*
 * Refills the inherited positions list with the world positions of all slots whose block is a
 * Stone, then returns the base GetPositions result built from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchStonesStepData : FUESearchStepData
    {
        public override List<Vector2> GetPositions()
        {
            // Clearing first keeps each call's result independent of the previous call.
            positions.Clear();
            List<Slot> findedSlots = FieldAssistant.main.allSlots.FindAll(x => x.GetBlock() is Stone);

            for (int i = 0; i < findedSlots.Count; i++)
            {
                positions.Add(findedSlots[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}
