/*
 * Reports tutorialStepId to AnalyticsController as a tournament tutorial step and finishes at
 * once. ForceFinish sends the same event, so both completion paths record the step.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup ( "Analytics" )]
    public class AnalyticsTournamentTutorSeqNode : ActionNode
    {
        public int tutorialStepId;

        public override void Start ()
        {
            base.Start ();
            MonoSingleton<AnalyticsController>.Instance.TrackTournamentTutorSeq (tutorialStepId);
            Finish ();
        }

        public override void ForceFinish ()
        {
            base.ForceFinish ();
            MonoSingleton<AnalyticsController>.Instance.TrackTournamentTutorSeq (tutorialStepId);
        }
    }
}
