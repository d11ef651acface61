/*
 * Refills the inherited positions list with the world positions of slots that carry an IceAbility
 * whose Power equals the serialized power, then defers to the base GetPositions.
 */
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchShellStepData : FUESearchStepData
    {
        /// <summary>
        /// Matched exactly: with power 2, a slot whose ice ability has Power 3 is skipped.
        /// </summary>
        public int power;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            List<Slot> findedSlots = FieldAssistant.main.allSlots.FindAll(x => x.GetAbility<IceAbility>() != null && x.GetAbility<IceAbility>().Power == power);

            for (int i = 0; i < findedSlots.Count; i++)
            {
                positions.Add(findedSlots[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}
