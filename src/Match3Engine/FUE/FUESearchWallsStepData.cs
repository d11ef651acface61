/*
 * Selects slots whose four wall flags all equal the four serialized flags and returns their world
 * positions through the base GetPositions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchWallsStepData : FUESearchStepData
    {
        public bool rightWall;
        public bool leftWall;
        public bool topWall;
        public bool bottomWall;

        public override List<Vector2> GetPositions()
        {
            positions.Clear();
            // False flags must match too: with only rightWall set, a slot that has both a right
            // and a top wall is not selected.
            List<Slot> findedSlots = FieldAssistant.main.allSlots.FindAll(x => x.rightWall == rightWall && x.leftWall == leftWall && x.topWall == topWall && x.bottomWall == bottomWall);

            for (int i = 0; i < findedSlots.Count; i++)
            {
                positions.Add(findedSlots[i].transform.position);
            }

            return base.GetPositions();
        }
    }
}
