/*
 * Analytics tutorial step. When played, it sends the serialized tutorial step id to the
 * AnalyticsController singleton and finishes in the same frame. Its finish condition is the
 * serialized empty condition, and it supplies no step data.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup(FUEAttribute.ANALYTICS)]
    public class FUETournamentAnalyticsStepAction : FUEAction
    {
        [SerializeField] protected FUEEmptyCondition condition;
        [SerializeField] private int tutorialStepId;

        public override IEnumerator PlayAction()
        {
            AnalyticsController service = MonoSingleton<AnalyticsController>.Instance;
            service.TrackTournamentTutorSeq(tutorialStepId);
            yield break;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        public override FUEBaseStepData GetActionData()
        {
            return null;
        }
    }
}
