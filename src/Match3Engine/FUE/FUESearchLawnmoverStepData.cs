/*
 * Refills the step's inherited positions list with the world position of each board slot whose
 * block is a LawnmowerBlock, then returns what the base GetPositions produces from that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchLawnmoverStepData : FUESearchStepData
    {
        public override List<Vector2> GetPositions()
        {
            // Cleared first so a repeat call does not keep entries from an earlier search.
            positions.Clear();
            List<Slot> findedSlots = FieldAssistant.main.allSlots.FindAll(x => x.GetBlock() is LawnmowerBlock);

            for (int i = 0; i < findedSlots.Count; i++)
            {
                positions.Add(findedSlots[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}
