/*
 * Collects the position of every field chip whose id equals idChip, clearing old positions first,
 * then returns them through the base conversion; if no chip matches, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchByChipStepData : FUESearchStepData
    {
        public int idChip;
        
        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            var chips = FieldAssistant.main.allChips.FindAll(x => x.id == idChip);
            for (int i = 0; i < chips.Count; i++)
            {
                positions.Add(chips[i].transform.position);
            }
            return base.GetPositions();
        }
    }
}
