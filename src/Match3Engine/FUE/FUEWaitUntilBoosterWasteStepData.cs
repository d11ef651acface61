/*
 * Condition that records the booster count when Wait starts and finishes once the count drops
 * below that number. For example, a count of 3 at the start finishes when the count reaches 2 or
 * less.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilBoosterWasteStepData : FUECondition
    {
        [SerializeField] protected BoosterType boosterType;

        public override IEnumerator Wait()
        {
            // Cleared first so that a reused condition reports unfinished while it waits again.
            isFinished = false;
            int boosterCount = MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType);
            yield return new WaitUntil(() =>
                MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType) < boosterCount);
            isFinished = true;
        }
    }
}
