/*
 * Supplies bush search data so the shared show-items flow puts a marker over each berries bush.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsBerriesBushesAction : FUEShowItemsAction
    {
        [SerializeField]
        protected FUESearchBushesStepData data;
        
        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
