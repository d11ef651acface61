/*
 * Tutorial node grouped under Action that gives the FUEShowItemsAction base its serialized
 * lawnmower-search step data through GetActionData.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsLawnmoversAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchLawnmoverStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
