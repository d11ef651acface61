/*
 * Tutorial node grouped under Action that gives the FUEShowItemsAction base its serialized
 * stone-search step data through GetActionData.
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsStoneAction : FUEShowItemsAction
    {
        [SerializeField] protected FUESearchStonesStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
