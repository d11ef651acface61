/*
 * Sends TutorialStepID to AnalyticsController as a tutorial step, either in Start, which finishes
 * at once, or in ForceFinish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [NodeGroup ( "Analytics" )]
  public class AnalyticsTutorialStepNode : ActionNode
  {
    public String TutorialStepID = String.Empty;

    public override void Start()
    {
      base.Start();
      SendAnalytics();
      Finish();
    }

    public override void Finish()
    {
      base.Finish();
    }

    /// <summary>
    /// Left empty: all work happens in Start, so there is nothing to check per frame.
    /// </summary>
    public override void Update()
    {
    }

    public override void ForceFinish()
    {
      base.ForceFinish();
      SendAnalytics();
    }

    public void SendAnalytics()
    {
      MonoSingleton<AnalyticsController>.Instance.TutorialStep(TutorialStepID);
    }
  }
}
