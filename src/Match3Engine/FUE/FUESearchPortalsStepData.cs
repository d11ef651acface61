/*
 * Gathers the world positions of board slots that hold a portal whose input flag equals isInput.
 * One step can then point at either input or output portals.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchPortalsStepData : FUESearchStepData
    {
        /// <summary>
        /// True selects input portals and false selects output portals; slots with no portal are
        /// never included.
        /// </summary>
        public bool isInput;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            List<Slot> findedSlots = FieldAssistant.main.allSlots.FindAll(x => x.GetPortal() != null && x.GetPortal().isInput == isInput);

            for (int i = 0; i < findedSlots.Count; i++)
            {
                positions.Add(findedSlots[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}
