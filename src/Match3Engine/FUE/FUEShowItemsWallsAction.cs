/*
 * Tutorial node grouped under Action that gives the FUEShowItemsAction base its serialized
 * wall-search step data through GetActionData.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsWallsAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchWallsStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
