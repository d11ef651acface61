/*
 * Tutorial node grouped under Action that gives the FUEShowItemsAction base its serialized
 * ice-power search step data through GetActionData.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsShellAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchShellStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
