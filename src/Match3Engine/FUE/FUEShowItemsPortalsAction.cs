/*
 * Tutorial node grouped under Action that gives the FUEShowItemsAction base its serialized
 * portal-search step data through GetActionData.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsPortalsAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchPortalsStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
