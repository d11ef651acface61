/*
 * Collects the position of every field slot whose block is a berries bush and passes the list
 * through the base conversion. The list is cleared first, so repeated calls do not pile up
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchBushesStepData : FUESearchStepData
    {
        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            var slots = FieldAssistant.main.allSlots.FindAll(x => x.GetBlock() is BerriesBush);
            for (int i = 0; i < slots.Count; i++)
            {
                positions.Add(slots[i].transform.position);
            }
            return base.GetPositions();
        }
    }
}
